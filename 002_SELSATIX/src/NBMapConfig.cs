/*
 * Serializable holder for one config file name.
 */
using System;

[Serializable]
public class NBMapConfig
{
    public string ConfigFile;
}
