using UnityEngine;
using GrowLogicalCore;

/// <summary>
/// Starts the grow game: Awake runs before any tile's Start reads the field.
/// </summary>
public class FieldBehaviour : MonoBehaviour
{
    public int width = 5;
    public int height = 5;

    void Awake()
    {
        Field.Initialize(width, height);
    }
}
