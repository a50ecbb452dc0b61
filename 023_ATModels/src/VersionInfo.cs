using System;

/// <summary>
/// Assembly version only !!!!!.
/// !!!!!!!!!!DONT TOUCH ANOTHER CODE!!!!!!!!!!!
/// </summary>
public class VersionInfo
{
    /// <summary>
    /// Kept as a const, so assemblies that reference it copy the value in at their own compile
    /// time.
    /// </summary>
    public const string Version = "2.9.1.0";
}
