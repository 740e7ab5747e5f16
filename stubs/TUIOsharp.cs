// Stand-in for the TUIOsharp library (touch input over TUIO), which no registry serves: the scripts
// name it in a using line only, so it is an empty namespace.
namespace TUIOsharp { }
