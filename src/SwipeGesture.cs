/*
 * Turns a mouse press and release into a swipe event. Update records the start on button down, and
 * on release computes the distance and speed in screen pixels per second. CheckForSwipe then
 * classifies the direction as right, left, up or down and raises OnSwipe with direction-specific
 * rotation vectors.
 */
using UnityEngine;

public class SwipeGesture : MonoBehaviour
{
    public delegate void Swipe(string swipeDirection, Vector3 swipeRotation,Vector3 playerRotateDirection);
    public static event Swipe OnSwipe;

    private Vector2 startPos;
    private Vector2 endPos;
    private float startTime;
    private float endTime;

    private float minVelocity = 500;
    private float minSwipeDistance = 20;

    // dot prod of swipe with x-axis must be > than dot of y axis
    private Vector2 mXAxis = new Vector2(1, 0);
    private Vector2 mYAxis = new Vector2(0, 1);
    private float angleRange = 45; // number of degrees on either side of the X or Y axis

    void Update()
    {
        // With no subscribers, input is not tracked at all.
        if (OnSwipe == null)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
            startTime = Time.time;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            endPos = Input.mousePosition;
            float swipeTime = Time.time - startTime;

            Vector2 swipeVector = endPos - startPos;

            // Speed is pixels per second; a 300 pixel drag over 0.5 seconds gives 600, which
            // passes the 500 minimum.
            float velocity = swipeVector.magnitude / swipeTime;

            CheckForSwipe(velocity, swipeVector);
        }
    }

    private void CheckForSwipe(float velocity, Vector2 swipeVector)
    {
        // Both the speed and the distance must be strictly above their minimums.
        if (velocity > minVelocity && swipeVector.magnitude > minSwipeDistance)
        {
            swipeVector.Normalize();

            float angleOfSwipe = Vector2.Dot(swipeVector, mXAxis);
            // The acos of the dot with the X axis is the swipe's angle from the right direction;
            // (100,20) normalised gives about 11.3 degrees, so it counts as right.
            angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;

            // swipe left or right

            if (angleOfSwipe < angleRange)
            {
                OnSwipe("right", new Vector3(0, 0, -90), new Vector3(0, 0, -90));
            }
            else if ((180.0f - angleOfSwipe) < angleRange)
            {
                OnSwipe("left", new Vector3(0, 0, 90), new Vector3(0, 0, 90));
            }
            else
            {
                // swipe up or down 

                angleOfSwipe = Vector2.Dot(swipeVector, mYAxis);
                angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;
                // The limits are strict, so an exact 45 degree diagonal matches no direction and
                // raises no event.
                if (angleOfSwipe < angleRange)
                {
                    OnSwipe("up", new Vector3(90, 0, 0), new Vector3(0, 0, 0));
                }
                else if ((180.0f - angleOfSwipe) < angleRange)
                {
                    OnSwipe("down", new Vector3(-90, 0, 0), new Vector3(0, 0, 180));
                }
            }
        }
    }
}
