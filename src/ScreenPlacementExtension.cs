/*
 * Extension methods that place a GameObject or Transform at one of nine screen anchors, offset
 * inward by pixelsFromEdge, while keeping its depth in front of the camera. Every overload
 * forwards to DoScreenPlacement, defaulting to Camera.main and a zero offset, and the result is
 * written to the transform's world position.
 */
using UnityEngine;

public static class ScreenPlacementExtension
{

    // Default version
    public static void ScreenPlacement(this GameObject target, ScreenPosition position)
    {
        DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
    }

    // Specify rendering camera version
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
    {
        DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
    }

    // Specify edge pixel distance version
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
    {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
    }

    // Both version with extended options
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
    {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
    }

    // ############
    // Transform ext
    // ############


    // Default version
    public static void ScreenPlacement(this Transform target, ScreenPosition position)
    {
        DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
    }

    // Specify rendering camera version
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
    {
        DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
    }

    // Specify edge pixel distance version
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
    {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
    }

    // Both version with extended options
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
    {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
    }

    private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
    {
        var newPosition = Vector3.zero;

        // ScreenToWorldPoint takes depth as distance from the camera: a camera at z -10 and a
        // target at 0 give 10, which keeps the target's z for a camera looking down +z.
        float z = -renderingCamera.transform.position.z + target.position.z;

        switch (position)
        {
            // Offsets push inward: x from the left or right edge, y down from the top or up from
            // the bottom. On a 1080x1920 screen, UpperRight with (20,10) maps to pixel
            // (1060,1910).
            case ScreenPosition.UpperLeft:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, z));
                break;
            case ScreenPosition.UpperMiddle:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, z));
                break;
            case ScreenPosition.UpperRight:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, z));
                break;
            // In the middle row y is subtracted, so a positive y moves down from center; in the
            // middle column x is added, so a positive x moves right. Screen.width / 2 is integer
            // division, so a 1081-pixel width gives 540.
            case ScreenPosition.Left:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, z));
                break;
            case ScreenPosition.Middle:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, z));
                break;
            case ScreenPosition.Right:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, z));
                break;
            case ScreenPosition.LowerLeft:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, z));
                break;
            case ScreenPosition.LowerMiddle:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, z));
                break;
            case ScreenPosition.LowerRight:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, z));
                break;
        }

        // A value matching no case leaves newPosition at zero, which moves the target to the world
        // origin.
        target.transform.position = newPosition;
    }
}
