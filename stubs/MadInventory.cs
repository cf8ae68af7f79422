// Stand-in for Mad Pixel Machine's Mad.Inventory namespace: the scripts only name it in a using line, and a
// namespace reaches another assembly only with a type in it.
namespace Mad.Inventory
{
	internal static class Namespace
	{
	}
}
