/// <summary>
/// This struct provides a set of const values of our
/// macros from the native C++ code that we need to replicate in C# code.
/// </summary>
struct QCARMacros
{
    /// <summary>
    /// Mirrors a native macro, so change it only together with the native side.
    /// </summary>
    public const string PLATFORM_DLL = "QCARWrapper";
}
