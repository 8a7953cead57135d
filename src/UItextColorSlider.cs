/*
 * Fades groups of UI texts by the player's x position while the player is inside this trigger. The
 * sprite's horizontal bounds, read once in Start, map x to alpha: 0 at the left edge and 1 at the
 * right, or the other way round when reversed. Example: with bounds 10 to 20 and the player at x
 * 12, alpha is 0.2, or 0.8 when reversed. After the player leaves, the texts keep their last
 * alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class uiTextProperty
{   
    public Text[] text;
    public bool reversed;
    [HideInInspector]
    public float alpha;
}
public class UItextColorSlider : MonoBehaviour
{

    [SerializeField]
    private List<uiTextProperty> group;
    private bool playerInRange;
    SpriteRenderer sr;
    Transform player;

    Vector3 minbound;
    Vector3 maxbound;

    void Start()
    {
        // Needs exactly one reachable object tagged Player when Start runs.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        sr = GetComponent<SpriteRenderer>();
        minbound = sr.bounds.min;
        maxbound = sr.bounds.max;
    }

    private void Update()
    {
        if (playerInRange)
        {
            for (int i = 0; i < group.Count; i++)
            {
                if (group[i].reversed)
                {
                    group[i].alpha = (player.position.x - maxbound.x) / (minbound.x - maxbound.x);
                }
                else
                {
                    group[i].alpha = (player.position.x - minbound.x) / (maxbound.x - minbound.x);
                }

                for (int j = 0; j < group[i].text.Length; j++)
                {
                    // Sets the colour to white with the computed alpha, replacing any tint.
                    group[i].text[j].color = new Color(1, 1, 1, group[i].alpha);
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            playerInRange = true;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            playerInRange = false;
    }
}
