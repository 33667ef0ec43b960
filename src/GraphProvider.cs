/*
 * Base component supplying a Graph, which CharacterMover fetches through GetGraph.
 */
using UnityEngine;

public abstract class GraphProvider : MonoBehaviour
{
    public abstract Graph GetGraph();
}
