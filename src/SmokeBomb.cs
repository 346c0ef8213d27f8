/*
 * Removes its own object 0.75 seconds after it starts.
 */
using UnityEngine;

public class SmokeBomb : MonoBehaviour
{
    private void Start()
    {
        Invoke("Destroyer", 0.75f);
    }

	private void Destroyer()
    {
        Destroy(gameObject);
    }
}
