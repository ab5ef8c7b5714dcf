using UnityEngine;

public class SwipeDetector : MonoBehaviour
{

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;


    public static event System.Action SwipeRight;
    public static event System.Action SwipeLeft;

    // Update is called once per frame
    void Update()
    {
        // Touches also come as simulated mouse presses, so the mouse is read only with no finger down.
        if (Input.touchCount > 0)
            SwipeMobile();
        else
            Swipe();
    }

    private void Check()
    {
        //Create vector from the two points
        currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);

        // Compared against the squared length, so a drag must cover at least 300 pixels (300² =
        // 90000) to count as a swipe.
        float swipeLengthMin = 90000f;

        if (currentSwipe.sqrMagnitude < swipeLengthMin)
            return;

        currentSwipe.Normalize();

        //swipe left: moves on to the right item, as the Right button does
        if ((currentSwipe.x < 0 && (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) && SwipeRight != null))
        {
            SwipeRight();
        }

        //swipe right: moves back to the left item, as the Left button does
        if (currentSwipe.x > 0 && (currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) && SwipeLeft != null)
        {
            SwipeLeft();
        }
    }

    public void Swipe()
    {
        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.GetMouseButtonUp(0))
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Check();
        }
    }

    public void SwipeMobile()
    {
        // Only the first touch is tracked. Any further fingers are ignored.
        if (Input.touches.Length > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                firstPressPos = new Vector2(t.position.x, t.position.y);
            }
            if (t.phase == TouchPhase.Ended)
            {
                secondPressPos = new Vector2(t.position.x, t.position.y);
                Check();
            }
        }
    }
}
