// Stand-in for the DevComponents DotNetBar toolkit, which no registry serves: only the namespace
// that GUITranslation.cs imports, so the program builds without it.
namespace DevComponents.DotNetBar
{
}
