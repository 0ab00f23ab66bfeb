using System;

[Serializable]
public enum BlendModes {
	Normal,
	Lighten,
	Darken,
	Multiply,
	MultiplyDouble,
	Average,
	Add,
	AddSmooth,
	Subtract,
	Difference,
	Negation,
	Screen,
	Exclusion,
	Overlay,
	SoftLight,
	HardLight,
	ColorDodge,
	ColorBurn,
	LinearDodge,
	LinearBurn,
	LinearLight,
	VividLight,
	PinLight,
	HardMix,
	Reflect,
	Glow,
	Phoenix,
	AlphaBlend,
}

[Serializable]
public enum EnumAudioOption {
	music,
	effects
}

// Which platform/environment are we playing in?
[Serializable]
public enum EnumBuildTarget {
	// The Evvivan branded WebPlayer
	EvvivanWeb,
	// Generic standalone (Mac and PC) player
	EvvivanStandalone,
	// Shockwave export of generic player
	Shockwave
}

// When to run the object
[Serializable]
public enum EnumOrbiterUpdate {
	Update,
	LateUpdate,
	FixedUpdate
}

[Serializable]
public enum EnumRecordScope {
	Level, // Level records
	Game, // Game wide records
	Global // Global records
}

[Serializable]
public enum EnumRecordType {
	Int,
	Float,
	Time,
	Distance // Like integer, but metric aware and non-negative
}

[Serializable]
public enum EnumSide {
	Nobody,
	Union,
	Scab
}
