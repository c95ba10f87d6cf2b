/*
 * Passes an ad view pointer to a native iOS function.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class IOSDemoUtils
{
    /// <summary>
    /// "__Internal" resolves the symbol from the statically linked app binary, as iOS requires.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void GDT_UnionPlatform_Ad_ShowAdView(IntPtr adView);
    /// <summary>
    /// 在IOS平台，显示view
    /// </summary>
    /// <param name="view"></param>
    public static void ShowView(IntPtr view)
    {
        GDT_UnionPlatform_Ad_ShowAdView(view);
    }
}
