/*
 * Kills any player whose collider leaves this trigger area and deletes gib objects that leave it.
 * Other tags are ignored.
 */
using UnityEngine;

public class StageArea : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.GetComponent<PlayerMovement>().die(null);
        }
        else if(other.gameObject.tag == "Gib")
        {
            Destroy(other.gameObject);
        }
    }
}
