/*
 * Declares a version constant and two delegate types: an initializer that takes a callback, and
 * the callback that reports success plus a message.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Pangle(穿山甲） API
/// </summary>
public abstract class PangleBase
{
    public const string PangleSdkVersion = "3.5.0.0";

    public delegate void InitializeSDK(PangleInitializeCallBack callback);

    public delegate void PangleInitializeCallBack(bool success, string message);
}
