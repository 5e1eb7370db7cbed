/*
 * Exposes the serialized target-device choice as a static property read through the BuildSettings
 * Instance.
 */
using UnityEngine;

public class IOSDeviceSettings : BuildSettings<IOSDeviceSettings> 
{
    [SerializeField]
    protected RuntimeIOSTargetDevice m_targetDevice;

    public static RuntimeIOSTargetDevice TargetDevice
    {
        get
        {
            return Instance.m_targetDevice;
        }
    }
}

/// <summary>
/// The three device targets that can be picked.
/// </summary>
public enum RuntimeIOSTargetDevice
{
    iPhoneOnly,
    iPadOnly,
    iPhoneAndiPad
}
