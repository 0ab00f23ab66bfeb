/*
 * Declares serializable integer enums for graphics test results, item highlight states, login
 * screens, score formats, shader model tiers, floor states and ticker anchors.
 */
using UnityEngine;
using System;

[Serializable]
public enum GraphicsTestResults : int
{
    /// <summary>
    /// PassedAll is zero, meaning no failure bit is set; failures combine with bitwise OR, so
    /// FailedShaderModel | FailedShadows gives 17.
    /// </summary>
    PassedAll				= 0,
    FailedShaderModel  		= (1 << 0),
    FailedVideoMemory  		= (1 << 1),
    FailedPostProcessing	= (1 << 2),
    FailedDepthRenderTextures	= (1 << 3),
    FailedShadows			= (1 << 4),
}

[Serializable]
public enum HighlightState : int
{
    Idle        = 0,
    CanPickup   = 1,
    CanStack    = 2,
    CanComplete = 3,
    CanThrow    = 4,
}

[Serializable]
public enum LoginStates : int
{
    Loading = 0,
    Login,
    NewAccount,
    RecoverPassword,
    NagGuest,
    Nothing
}

[Serializable]
public enum ScoreDisplayFormat : int
{
    Default = 0,
    Commas,
    Money,
    Time,
    Percent,
}

[Serializable]
public enum ShaderModels : int
{
    /// <summary>
    /// Values count up from 0, so ShaderModel2 is 2 and each later tier compares greater than an
    /// earlier one.
    /// </summary>
    Dinosaur = 0,
    ShaderModel1,
    ShaderModel2,
    ShaderModel3
}

[Serializable]
public enum StateFloor : int
{
    Open = 0,
    Connected,
    Blocked,
    Damaged,
    Tilted
}

[Serializable]
public enum TextTickerAnchor : int
{
    TopLeft = 0,
    TopCenter,
    TopRight,
    BottomLeft,
    BottomCenter,
    BottomRight
}
