/*
 * Declares a parameterless delegate that returns a string; it has no access modifier, so it is
 * internal to its assembly.
 */
namespace ObveZa.MonoBehaviour.Profiler
{
    delegate string DrawScreen();
}
