/*
 * Holds inspector-assigned arrays of child sprite renderers and mesh renderers, with no behavior
 * of its own.
 */
using UnityEngine;

public class DPObjectHead : MonoBehaviour {
    public SpriteRenderer[] childRenders;
    public MeshRenderer[] childTextMeshes;
}
