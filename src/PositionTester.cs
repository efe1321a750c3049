/*
 * Draws a debug overlay that prints the position of this object and of the shop button, with two
 * buttons: "get" logs both RectTransforms' world corners, and "go" tweens this object toward the
 * button over two seconds. Labels need shopButton and a main camera; both buttons also need a
 * parent Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class PositionTester : MonoBehaviour {
    /// <summary>
    /// Must carry a RectTransform, since both buttons read one from it.
    /// </summary>
    public GameObject shopButton;
    // Start is called before the first frame update
    void Start() {

    }
    private void OnGUI() {
        GUIStyle font = new GUIStyle();
        font.fontSize = 40;
        GUI.Label(new Rect(100, 200, 600, 200), "p :" + transform.position + "lp :" + transform.localPosition + "lp :" + Camera.main.ScreenToWorldPoint(transform.position), font);
        GUI.Label(new Rect(100, 500, 600, 600), "p :" + shopButton.GetComponent<RectTransform>().transform.position + "lp :" + shopButton.transform.localPosition + "slp :" + Camera.main.ScreenToWorldPoint(shopButton.transform.position), font);

        if (GUI.Button(new Rect(10, 200, 100, 50), "get")) {
            DisplayWorldCorners();
        }
        if (GUI.Button(new Rect(10, 400, 100, 50), "go")) {
            RectTransform rectToMove = shopButton.GetComponent<RectTransform>();
            RectTransform targetPosRect = gameObject.GetComponent<RectTransform>();
            Vector3 cornesPos = rectToMove.position;
            Vector3 canvasScale = GetComponentInParent<Canvas>().transform.localScale;

            var topleft = shopButton.transform.position.x / canvasScale.x;
            Debug.Log(rectToMove.sizeDelta);
            var top = shopButton.transform.position.y / canvasScale.y;
            var radius = rectToMove.rect.width / 2f;


            // Radius is in canvas units, so multiplying by canvas scale gives world units: width
            // 100 at scale 0.5 gives an offset of 25 down and left. The Vector2 cast drops z.
            LeanTween.move(gameObject, (Vector2) shopButton.transform.position - new Vector2(radius * canvasScale.x, radius * canvasScale.y), 2);
           



            

        }
    }

    void DisplayWorldCorners() {
        // GetWorldCorners fills exactly four entries: bottom-left, top-left, top-right,
        // bottom-right.
        Vector3[] corner = new Vector3[4];
        Vector3[] corner2 = new Vector3[4];

        RectTransform rect = GetComponent<RectTransform>();
        rect.GetWorldCorners(corner);

        for (int i = 0; i < 4; i++) {
            Debug.Log("World Corner " + i + " : " + corner[i]);
        }
        Vector3 canvasScale = GetComponentInParent<Canvas>().transform.localScale;
        // World x divided by canvas scale, plus the right edge from the pivot: x 200, scale 2,
        // xMax 50 gives 150.
        var topleft = transform.position.x / canvasScale.x + rect.rect.xMax;
        rect = shopButton.GetComponent<RectTransform>();
        rect.GetWorldCorners(corner2);

        for (int i = 0; i < 4; i++) {
            Debug.Log("World Corner " + i + " : " + corner2[i]);
        }

        var top = shopButton.transform.position.x / canvasScale.x + rect.rect.xMax;

        Debug.Log("World Corner " + topleft + " : " + top);
    }
}
