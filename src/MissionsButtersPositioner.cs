using UnityEngine;

/// <summary>
/// Class that manages the positioner of the mission buttons
/// </summary>
public class MissionsButtersPositioner : MonoBehaviour {

	public int buttonsX;
	public int buttonsY;
	public float d;
	[Space(5)]
	public RectTransform[] buttons;

	/// <summary>
	/// Copies length elements starting at index; throws if the range runs past data.
	/// </summary>
	public T[] SubArray<T>(T[] data, int index, int length) {
		T[] result = new T[length];
		System.Array.Copy(data, index, result, 0, length);
		return result;
	}

	/// <summary>
	/// Sets the position of each button of the missions menu or submenu
	/// <param name="isSubMenu"> true only when the missionsbuttons to display are inside a submenu
	///						, false vice versa
	/// <param name="numBiome"> Indicates if the menu is for tutorial level
	/// </summary>
	public void SetPosition(bool isSubMenu, int numBiome) {
		RectTransform canv = transform.root as RectTransform;
		float h1 = canv.offsetMax.y - canv.offsetMin.y;
		//------horizontal home screen bar height = dimensione (ex 1080) di canvas * altezza referenceResolution (d = 50)
		h1 = (h1 - h1 * (d / 1080));
		float l1 = canv.offsetMax.x - canv.offsetMin.x;

		float heightButton = 200;  //mission button height
		float widthButton = 200;  //mission button width

		// Spreads the leftover space over buttonsY + 1 gaps, e.g. h1 1030 and 3 rows give (343.3 -
		// 200) * 3/4 = 107.5.
		float marginButtonHeight = ((h1 / buttonsY) - heightButton) * ((float)buttonsY / (buttonsY + 1));  //margin from button to top
		float marginButtonWidth = ((l1 / buttonsX) - widthButton) * ((float)buttonsX / (buttonsX + 1));  //margin right and left


		RectTransform[] operativeButtons = buttons;


		if (isSubMenu) {
			// In a submenu for a non-zero biome, the first and last buttons are dropped from the
			// grid and keep their existing layout.
			operativeButtons = numBiome != 0 ? SubArray(buttons, 1, buttons.Length - 2) : buttons;
		}


		for (int i = 0; i < buttonsX; i++) {
			for (int j = 0; j < buttonsY; j++) {
				// Fills row by row, i being the column. Extra grid cells beyond the button count
				// are left empty.
				int missionNum = i + j * buttonsX;
				if (missionNum >= operativeButtons.Length) {
					break;
				}
				RectTransform buttonPosition = operativeButtons[missionNum];

				float newPositionOffsetY = -(marginButtonHeight + (heightButton + marginButtonHeight) * j);

				float newPositionOffsetX = (marginButtonWidth + widthButton) * i + marginButtonWidth;

				buttonPosition.offsetMax = new Vector2(newPositionOffsetX + widthButton,newPositionOffsetY);
				buttonPosition.offsetMin = new Vector2(newPositionOffsetX,newPositionOffsetY - heightButton);
			}
		}
	}
}
