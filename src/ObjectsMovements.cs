/*
 * Moves its object along +Z every frame. Road and HurdleGB objects copy
 * GameManager.instance.speedOfGame; others keep their own moveSpeed.
 */
using UnityEngine;

public class ObjectsMovements : MonoBehaviour
{
    public float moveSpeed;
    
    private void Update()
    {
        if (gameObject.tag == "Road") {
            moveSpeed = GameManager.instance.speedOfGame;
        }

        if (gameObject.tag == "HurdleGB") {
            moveSpeed = GameManager.instance.speedOfGame;
        }
        transform.position += new Vector3(0, 0, moveSpeed * Time.deltaTime);
    }
}
