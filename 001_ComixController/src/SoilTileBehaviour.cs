/*
 * Binds one tile to a cell of the shared Field grid and runs a two-tap capture flow. Start derives
 * the cell indices from the tile's position, and every frame mirrors the cell's food level and
 * captured flag. A first tap on an uncaptured tile shows the allowed or denied marker and raises
 * the matching static event, depending on Field.IsCapturable. A second tap while allowed sets
 * Field.target and calls Field.Grow. A tap on any other object, or a Field.Grown event, clears the
 * marker.
 */
using System;
using UnityEngine;
using GrowLogicalCore;

[RequireComponent(typeof(SpriteRenderer))]
public class SoilTileBehaviour : MonoBehaviour
{
    /// <summary>
    /// Indexed by food - 1, so it needs one sprite per food level, starting from level 1.
    /// </summary>
    public Sprite[] sprites;

    /// <summary>
    /// Indices into Field.cells, computed once in Start from the tile's position.
    /// </summary>
    int w, h;
    
    enum InteractionState
    {
        Untouched,
        AllowedToCapture,
        DeniedToCapture
    }

    public delegate void SoilTileEvent();
    /// <summary>
    /// Static and argument-free, so listeners learn only that some tile entered the state.
    /// </summary>
    public static event SoilTileEvent AllowedToCapture;
    public static event SoilTileEvent DeniedToCapture;
    
    void OnEnable()
    {
        // Every tile receives every interaction, and that is how a tap elsewhere resets this tile.
        InputHandler.Interaction += new InputHandler.InteractionEvent(OnInteraction);
        Field.Grown += new Field.FieldEvent(OnFieldGrown);
    }

    void OnDisable()
    {
        InputHandler.Interaction -= new InputHandler.InteractionEvent(OnInteraction);
        Field.Grown -= new Field.FieldEvent(OnFieldGrown);
    }

    InteractionState state;
    SpriteRenderer spriteRenderer;

    GameObject allowed;
    GameObject denied;
    GameObject sprout;
    GameObject captureSFX;
    GameObject lostSFX;

	void Start ()
    {
        allowed = transform.Find("Allowed").gameObject;
        denied = transform.Find("Denied").gameObject;
        sprout = transform.Find("Sprout").gameObject;
        captureSFX = transform.Find("Capture SFX").gameObject;
        lostSFX = transform.Find("Lost SFX").gameObject;

        allowed.SetActive(false);
        denied.SetActive(false);
        sprout.SetActive(false);
        captureSFX.SetActive(false);
        lostSFX.SetActive(false);

        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Must run before ApplyFieldCellState, which indexes Field.cells with w and h.
        CalculateWAndH();
        ApplyFieldCellState();
        SetInteractionStateTo(InteractionState.Untouched);
    }

    void Update()
    {
        ApplyFieldCellState();
    }

    void CalculateWAndH()
    {
        // GetLength/2 is already integer division, so Floor changes nothing. The offsets center
        // the grid on the origin, spacing x by 1.0 per first index and y by 0.6 per second index.
        float offsetW = -1.0f * Mathf.Floor(Field.cells.GetLength(1) / 2) * 0.6f;
        float offsetH = -1.0f * Mathf.Floor(Field.cells.GetLength(0) / 2) * 1.0f;

        // For example, a 5x7 grid gives offsetH -2 and offsetW -1.8, so a tile at (1, 0.6) maps to
        // w 3, h 4. Convert.ToInt32 rounds, which absorbs small position errors.
        w = Convert.ToInt32((gameObject.transform.position.x - offsetH) / 1.0f);
        h = Convert.ToInt32((gameObject.transform.position.y - offsetW) / 0.6f);
    }

    void ApplyFieldCellState()
    {
        // The sprout's active state makes this edge-triggered. The capture sound is turned on once
        // when the cell becomes captured, and the lost sound once when it stops being captured.
        if (!sprout.activeInHierarchy && Field.cells[w, h].captured)
        {
            sprout.SetActive(true);
            captureSFX.SetActive(true);
        }

        if (sprout.activeInHierarchy && !Field.cells[w, h].captured)
        {
            sprout.SetActive(false);
            lostSFX.SetActive(true);
        }

        // Food 1 uses sprites[0]; food 0, or food above sprites.Length, falls outside the array.
        spriteRenderer.sprite = sprites[Field.cells[w, h].food - 1];
    }

    /// <summary>
    /// Untouched can be entered repeatedly and only hides both markers. The other two states raise
    /// their event on each entry.
    /// </summary>
    void SetInteractionStateTo (InteractionState newState)
    {
        if (newState == InteractionState.Untouched)
        {
            allowed.SetActive(false);
            denied.SetActive(false);
        }

        if (newState == InteractionState.AllowedToCapture)
        {
            allowed.SetActive(true);
            denied.SetActive(false);

            if (AllowedToCapture != null)
            {
                AllowedToCapture();
            }
        }

        if (newState == InteractionState.DeniedToCapture)
        {
            allowed.SetActive(false);
            denied.SetActive(true);

            if (DeniedToCapture != null)
            {
                DeniedToCapture();
            }
        }

        state = newState;
    }

    void OnInteraction(GameObject interactedGameObject)
    {
        // A reference check on the tapped object; every other tile gets the same event and drops
        // back to Untouched.
        if (object.ReferenceEquals (this.gameObject, interactedGameObject))
        {
            Debug.Log(gameObject.name + " w=" + w.ToString() + " h=" + h.ToString());

            // A tap on a captured tile, or on a tile already in Denied, changes nothing.
            if (!Field.cells[w, h].captured)
            {
                if (state == InteractionState.Untouched)
                {
                    if (Field.IsCapturable(new Coordinates(w, h)))
                    {
                        SetInteractionStateTo(InteractionState.AllowedToCapture);
                    }
                    else
                    {
                        SetInteractionStateTo(InteractionState.DeniedToCapture);
                    }

                    // Returning here keeps the tile that just turned Allowed from reaching the
                    // Grow branch on the same tap.
                    return;
                }

                if (state == InteractionState.AllowedToCapture)
                {
                    // The target is set before Grow is called.
                    Field.target = new Coordinates(w, h);
                    Field.Grow();
                    
                    return;
                }
            }
        }
        else
        {
            SetInteractionStateTo(InteractionState.Untouched);
        }
    }

    void OnFieldGrown(GrowResult growResult)
    {
        // The grow result is not read; any growth clears the markers on every tile.
        SetInteractionStateTo(InteractionState.Untouched);
    }
}
