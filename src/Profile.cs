namespace Unity.IL2CPP.Common.Profiles
{
    /// <summary>
    /// A class-library profile; its assemblies lie in profiles/&lt;name&gt; beside the running program.
    /// </summary>
    internal enum Profile
    {
        TinyStandard
    }
}
