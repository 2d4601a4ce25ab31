/* 
 * @class UIViewport
 * @extends MonoBehavior
 * @description 
 * Attach to the UI Main Camera instance created in your scene.
 * Viewport Camera attempts to match the size of UI Main Camera to that of given 
 * source Camera and transform components. A good use case would be to map a 3d 
 * scene element such as a Cube <Transform> to UIWidget such as a UIButton so 
 * the widget can rotate around the 3d object. Another use case would be to make 
 *  UIWidget fill the source camera view.
 */
using UnityEngine;

/** Renders a UIViewport as a Picture in Picture effect to the rest of the 3d Scene */
[RequireComponent (typeof (Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    // @property UIViewport.sourceCamera
    public Camera sourceCamera;

    // @property UIViewport.topLeft Target Transform that specifies the top left edge of the rectangle that UI Widgets should match in world space
    public Transform topLeft;
    
    // @property UIViewport.bottomRight Target Transform that specifies the bottom right edge of the rectangle that UI Widgets should match in world space
    public Transform bottomRight;

    Camera mCam;
    public float fullSize = 1f;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
    
    void LateUpdate ()
    {
        // Until both corners are assigned the camera keeps whatever rect and size it last had.
        if (topLeft != null && bottomRight != null)
        {
            
            Vector3 tl =  sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br =  sourceCamera.WorldToScreenPoint(bottomRight.position);
        
            // Viewport rects are normalized with the origin at the bottom left, so y comes from
            // the bottom-right corner. Example: corners at (100,500) and (300,200) on 800x600 give
            // rect (0.125, 0.33, 0.25, 0.5).
            Rect r = new Rect(tl.x / Screen.width,
                              br.y / Screen.height,
                              (br.x - tl.x) / Screen.width,
                              (tl.y - br.y) / Screen.height);
            
            // The orthographic size shrinks with the viewport's height fraction; fullSize is the
            // size at full screen height.
            float size = fullSize * r.height;
            
            // Values are written only when they differ.
            if (r != mCam.rect) mCam.rect = r;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
