// Stand-in for the UnityScript runtime (Boo.Lang), not Boo: the one helper the converted scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// a negative index counts from the end
		public static int NormalizeArrayIndex(System.Array array, int index)
		{
			return index < 0 ? index + array.Length : index;
		}
	}
}
