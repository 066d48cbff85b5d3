/*
 * Copies the inspector-set sorting layer name and order onto this object's MeshRenderer once, in
 * Awake.
 */
using UnityEngine;

public class CustomSortingLayer : MonoBehaviour
{
    public TextMesh MyMesh;
    public string SortingLayerName;
    public int SortingOrder;

    private void Awake()
    {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
    }
}
