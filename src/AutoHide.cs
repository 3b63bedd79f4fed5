/*
 * Each frame, keeps this UI element at its starting anchored position during the tutorial state,
 * and otherwise sets its y to 180 while keeping x.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoHide : MonoBehaviour
{
    private GameController gameController;

    private Vector2 startPosition;

    // Use this for initialization
    void Start()
    {
        gameController = FindObjectOfType(typeof(GameController)) as GameController;
        // Captured once in Start, so the tutorial restores the position the element had then.
        startPosition = gameObject.GetComponent<RectTransform>().anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameController.GetCurrentState() == GameStates.TUTORIAL) {
            gameObject.GetComponent<RectTransform>().anchoredPosition = startPosition;
        } else {
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2 (gameObject.GetComponent<RectTransform>().anchoredPosition.x, 180f);
        }
    }
}
