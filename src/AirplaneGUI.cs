/*
 * Places a water meter over one WaterBomber on the canvas each frame and shows its remaining water
 * as the fill of FillImage. The plane's world position becomes a viewport point. The point is
 * shifted so the viewport centre is zero, then scaled by the canvas size to get an anchored
 * position measured from the canvas centre. Once the plane reference is gone, the meter destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using fenladex.game;

[RequireComponent(typeof(RectTransform))]
public class AirplaneGUI : MonoBehaviour
{
    public Image FillImage;
    RectTransform rectForm;
    RectTransform canvasRectT;
    Image image;
    WaterBomber airplane;

    void Start()
    {
        rectForm = GetComponent<RectTransform>();
        canvasRectT = GetComponentInParent<Canvas>().GetComponent<RectTransform>();

        rectForm.localScale = Vector3.one;

        image = GetComponent<Image>();
    }

    bool dropping = false;
    void Update()
    {
        if (Airplane == null)
        {
            Destroy(gameObject);
            return;
        }

        Vector2 pos = Camera.main.WorldToViewportPoint(Airplane.transform.position);

        pos.x -= 50.0f / 100;
        pos.y -= 50.0f / 100;

        // Example: a viewport point of (0.75, 0.5) on an 800×600 canvas becomes (0.25, 0) × (800,
        // 600) = (200, 0), which is 200 units right of centre.
        pos.x *= canvasRectT.sizeDelta.x;
        pos.y *= canvasRectT.sizeDelta.y;

        rectForm.anchoredPosition = pos;
        FillImage.fillAmount = Airplane.CurrentWater / Airplane.WaterCapacity;

        //make water fill bigger when dropping
        if (Airplane.IsDropping)
        {
            dropping = true;
            float value = Mathf.RoundToInt(Time.time * 3) % 2 == 0 ? 1 : 0.8f;
            Color flashColor = new Color(value, value, value, 1);
            FillImage.color = flashColor;
        }
        else if (dropping)
        {
            dropping = false;
            FillImage.color = new Color(1, 1, 1);
        }
    }
	
	public WaterBomber Airplane{ get; set;}
}
