// Stand-in for the SUIFW UI framework, which PanelMain imports and calls nothing of.
namespace SUIFW
{
    internal class Placeholder
    {
    }
}
