/*
 * Holds three serialized build settings (a library enable flag, ad suppression and a support page
 * address) and exposes each one as a static read through the BuildSettings Instance.
 */
using UnityEngine;

public class BFGLibSettings : BuildSettings<BFGLibSettings> 
{
    [SerializeField]
    protected bool m_enableBFGLib;
    [SerializeField]
    protected bool m_disableAds;
    [SerializeField]
    protected string m_supportUrl;

    public static bool EnableBFGLib
    {
        get
        {
            return Instance.m_enableBFGLib;
        }
    }

    public static bool DisableAds
    {
        get
        {
            return Instance.m_disableAds;
        }
    }

    public static string SupportUrl
    {
        get
        {
            return Instance.m_supportUrl;
        }
    }
}
