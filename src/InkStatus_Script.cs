using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class that manages the ingame ui that shows the status of the ink
/// </summary>
public class InkStatus_Script : MonoBehaviour {
	/// <summary>
	/// Index of the cell currently flashing, or -1 when none has flashed yet.
	/// </summary>
	int flashingCellIndex = -1;
	//allows to change the level of opacity of each cell to form a gradient
	public Color[] cellColors;
	DrawLineMouseSE drawLineMouseScript;
	SpriteRenderer[] spriteInkCells;
	Coroutine flashing;
	float maxInk;
	
	void Start () {
		spriteInkCells = new SpriteRenderer[transform.childCount];
		drawLineMouseScript = Camera.main.GetComponent<DrawLineMouseSE>();
		// maxInk must be non-zero. It is the divisor that maps current ink to a cell count.
		maxInk = drawLineMouseScript.maxInkByPlane[MenuManager.currentPlane];

		for (int i = 0; i < transform.childCount; i++) {
			spriteInkCells[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
			spriteInkCells[i].color = cellColors[0];
		}
	}
	
	void FixedUpdate () {
		UpdateInk();
	}

	/// <summary>
	/// Updates ink.
	/// </summary>
	void UpdateInk() {
		// Number of cells to show full, e.g. ink 50 of maxInk 100 with 10 cells gives 5.
		int activeIndex = (int)((float)drawLineMouseScript.ink * (float)spriteInkCells.Length / maxInk);
		bool haveToFlash = false;  //true when flashing coroutine startedfor only the first cell near to be empty or almost empty
		Color cellColor;
		// Dividing by 10 assumes ten cells: 0 to 5 lerps color 2 to 1, and 5 to 10 lerps color 1
		// to 0.
		float fillRatio = (float)activeIndex / 10;
		if (fillRatio < .5) {
			cellColor = Color.Lerp(cellColors[2], cellColors[1], fillRatio * 2);
		}
		else {
			cellColor = Color.Lerp(cellColors[1], cellColors[0], (fillRatio - 0.5f) * 2);
		}

		for (int x = 0; x < spriteInkCells.Length; x++) {
			SpriteRenderer sprite = spriteInkCells[x];
			Color color = cellColor;
			// Cells fill from the end of the child list, so child 0 is the last to light and the
			// first to empty.
			bool toEnableCell = activeIndex >= spriteInkCells.Length - x;

			color.a = sprite.color.a;
			// Dividing by timeScale keeps the fade speed constant in real time when the game is
			// slowed. At timeScale 0 this divides by zero, so alpha saturates to 1 or 0 at once.
			color.a += (toEnableCell ? 1 : -1) * Time.deltaTime * 2 * (1 / Time.timeScale);
			if (color.a > 1) {
				color.a = 1;
			}
			else if (color.a <= 0) {
				color.a = 0;
			}
			
			sprite.color = color;

			if (!drawLineMouseScript.isMousePressed && !drawLineMouseScript.isCharinging) {
				if (!haveToFlash) {
					if (toEnableCell) {
						// Flashing starts only when no drag or recharge is happening and the top
						// cell is fully faded. Only the first lit cell flashes.
						if (spriteInkCells[0].color.a == 0) {   //if the first cell is empty, not require for it to be considered true,
							haveToFlash = true;
							// Flashing moves to a new cell: the old one is hidden and its
							// coroutine stopped, so only one cell flashes at a time.
							if (x != flashingCellIndex && flashing != null) {
								Color tmpcolor = spriteInkCells[flashingCellIndex].color;
								tmpcolor.a = 0;
								spriteInkCells[flashingCellIndex].color = tmpcolor;
								StopCoroutine(flashing);
								flashing = null;
							}
							flashingCellIndex = x;
							if (flashing == null) {
								flashing = StartCoroutine(FlashingCell(spriteInkCells[x], 1.5f));
							}
						}
					}
				}
			}
		}
	}

	IEnumerator FlashingCell(SpriteRenderer sprite, float frequency) {
		float omega = Mathf.PI * 2;
		float period = 0;
		Color color = sprite.color;
		while (true) {
			// The phase advances by frequency full cycles per second, e.g. 1.5 gives a 0.67 s
			// blink. Alpha follows cos mapped to 0..1, floored at 0.05.
			period += Time.deltaTime * frequency * omega;
			if (period > omega) {
				period -= omega;
			}
			color.a = (Mathf.Cos(period) / 2f) + 0.5f;
			if (color.a > 1) {
				color.a = 1;
			}
			else if (color.a <= 0.05f) {
				color.a = 0.05f;
			}
			sprite.color = color;
			// Clearing flashing lets UpdateInk start a new flash when input stops again.
			if (drawLineMouseScript.isCharinging || drawLineMouseScript.isMousePressed) {
				flashing = null;
				break;
			}
			yield return null;
		}
	}
}
