/*
 * Places each RectTransform in buttons on a grid of buttonsX columns by buttonsY rows inside the
 * root canvas, with fixed 160×160 buttons and equal gaps. Buttons are filled row by row.
 */
using UnityEngine;
using TMPro;

public class AchievementsPositioner : MonoBehaviour
{
    public int buttonsX;
    public int buttonsY;
    [Space(5)]
    public RectTransform[] buttons;

    // Start is called before the first frame update
    void Start()
    {
        RectTransform canvas = transform.root as RectTransform;
        float canvasHeight = canvas.offsetMax.y - canvas.offsetMin.y;
        // Only the reduced height is shared out between the rows; the width is used in full.
        canvasHeight = canvasHeight - canvasHeight*0.137037037037038f;
        float canvasWidth = canvas.offsetMax.x - canvas.offsetMin.x;


        float buttonHeight = 160;
        float buttonWidth = 160;

        // This equals (canvasHeight − buttonsY·160)/(buttonsY+1), so the gaps fall before, between
        // and after the buttons. For example, a width of 1000 with 4 columns gives (250−160)·4/5 =
        // 72, and 5·72 + 4·160 = 1000.
        float gapY = ((canvasHeight / buttonsY) - buttonHeight)* ((float)buttonsY / ((float)buttonsY + 1));
        float gapX = ((canvasWidth / buttonsX) - buttonWidth) * ((float)buttonsX / ((float)buttonsX + 1));

        for(int i=0; i<buttonsX; i++)
        {
            for (int j = 0; j < buttonsY; j++)
            {
                int index = i + j * buttonsX;
                // This break leaves only the row loop, so the remaining columns are still tried
                // and any missing cells are skipped.
                if (index >= buttons.Length) break;

                RectTransform r = buttons[index];

                // Y offsets are negative, so row 0 starts one gap down from the anchor and later
                // rows go further down.
                float offsetY = -(gapY + (buttonHeight + gapY) * j);
                float offsetX = (gapX + buttonWidth) * i + gapX;

                r.offsetMax = new Vector2(offsetX + buttonWidth, offsetY);
                r.offsetMin = new Vector2(offsetX, offsetY - buttonHeight);
            }
        }
    }
}
