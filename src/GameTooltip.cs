/*
 * A component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

// Подсказка
public class GameTooltip : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
