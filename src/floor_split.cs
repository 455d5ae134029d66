/*
 * After a fixed delay, slowly pushes two floor objects apart sideways, keeping both at the left
 * floor's starting height.
 */
using UnityEngine;

public class floor_split : MonoBehaviour
{

    private bool beginSplit;
    public GameObject LeftFloor;
    public GameObject RightFloor;
    private float newLeftFloorX;
    private float newRightFloorX;
    private float floorY;
    private float floorSplitTime = 10f;
    private float floorSpeed = 0.001f;

    // Use this for initialization
    void Start()
    {
        Invoke("FloorSplit", floorSplitTime);
        floorY = LeftFloor.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (beginSplit)
        {
            // Each frame after the delay, the left floor moves left and the right floor right by
            // floorSpeed; at 0.001 per frame, 1000 frames move each floor one unit.
            newLeftFloorX = LeftFloor.transform.position.x - floorSpeed;
            newRightFloorX = RightFloor.transform.position.x + floorSpeed;
            LeftFloor.transform.position = new Vector2(newLeftFloorX, floorY);
            RightFloor.transform.position = new Vector2(newRightFloorX, floorY);
        }
    }

    void FloorSplit()
    {
        beginSplit = true;
    }
}
