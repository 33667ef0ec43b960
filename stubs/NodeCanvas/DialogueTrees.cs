// Stand-in for NodeCanvas (NodeCanvas.DialogueTrees): only the namespace, as the game imports it but uses nothing from it.
namespace NodeCanvas.DialogueTrees
{
    internal class DialogueTreesPlaceholder
    {
    }
}
