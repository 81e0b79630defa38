/*
 * Scrolls the camera up to follow the object named Ninja once it rises above a height of 0.414. It
 * also moves three child backdrops (Mountain, Moon, Sky) by smaller amounts for a parallax effect.
 * Start caches the children and their starting local positions. Update recomputes every offset
 * from those origins each frame instead of accumulating, and UpdateColor then derives the camera
 * background colour from how far the Sky has slid sideways.
 */
using UnityEngine;

public class GameSceneCamera : MonoBehaviour {
    private Camera m_camera;
    private GameObject m_mountain;
    private GameObject m_sky;
    private GameObject m_moon;

    private Vector3 m_mountainOrigin;
    private Vector3 m_skyOrigin;
    private Vector3 m_moonOrigin;


    void Start() {
        m_camera = GetComponent<Camera>();
        m_mountain = transform.Find("Mountain").gameObject;
        m_mountainOrigin = m_mountain.transform.localPosition;
        m_sky = transform.Find("Sky").gameObject;
        m_skyOrigin = m_sky.transform.localPosition;
        m_moon = transform.Find("Moon").gameObject;
        m_moonOrigin = m_moon.transform.localPosition;
        
    }

    void Update() {
        Ninja ninja = GameObject.Find("Ninja").GetComponent<Ninja>();
        Vector3 v = ninja.transform.position;

        // The offset is the ninja's height above 0.414. For example, y = 3.414 gives offset 3: the
        // camera goes to y 3, the mountain 1 lower, the moon 0.4 lower and the sky 0.6 further
        // right.
        if (0.414f < v.y) {
            Vector3 camPos = m_camera.transform.position;
            camPos.y = v.y - 0.414f;
            m_camera.transform.position = camPos;

            Vector3 mountainPosition = m_mountainOrigin;
            mountainPosition.y = m_mountainOrigin.y - (v.y - 0.414f) / 3;
            m_mountain.transform.localPosition = mountainPosition;
            Vector3 moonPosition = m_moonOrigin;

            moonPosition.y = m_moonOrigin.y - (v.y - 0.414f) / 7.5f;
            m_moon.transform.localPosition = moonPosition;


            Vector3 skyPosition = m_skyOrigin;
            skyPosition.x = m_skyOrigin.x + (v.y - 0.414f) / 5;
            m_sky.transform.localPosition = skyPosition;
        } else {
            // At or below the threshold everything snaps back to the cached origins, so the scene
            // returns exactly to its starting layout.
            Vector3 camPos = m_camera.transform.position;
            camPos.y = 0;
            m_camera.transform.position = camPos;

            m_mountain.transform.localPosition = m_mountainOrigin;
            m_sky.transform.localPosition = m_skyOrigin;
            m_moon.transform.localPosition = m_moonOrigin;
        }

        UpdateColor();
    }

    void UpdateColor() {
        Color c = new Color();

        // A sky x below 5 gives the first colour, 5 to 6 and 6 to 7 blend towards the next colour,
        // and 7 or more gives the last. For example, x = 5.5 is halfway between the first two
        // colours.
        if (5.0f > m_sky.transform.localPosition.x) {
            c = new Color(20.0f / 255.0f, 191.0f / 255.0f, 231.0f / 255.0f);
        } else if (6.0f > m_sky.transform.localPosition.x) {
            Color beforeColor = new Color(20.0f / 255.0f, 191.0f / 255.0f, 231.0f / 255.0f);
            Color nextColor = new Color(1.0f, 82.0f / 255.0f, 99.0f / 255.0f);
            c = calculateProgressColor(beforeColor, nextColor, (m_sky.transform.localPosition.x - 5.0f) / 1.0f);
        } else if (7.0f > m_sky.transform.localPosition.x) {
            Color beforeColor = new Color(1.0f, 82.0f / 255.0f, 99.0f / 255.0f);
            Color nextColor = new Color(5.0f / 255.0f, 43.0f / 255.0f, 53.0f / 255.0f);
            c = calculateProgressColor(beforeColor, nextColor, (m_sky.transform.localPosition.x - (6.0f)) / 1.0f);
        } else {
            c = new Color(5.0f / 255.0f, 43.0f / 255.0f, 53.0f / 255.0f);
        }
        
        m_camera.backgroundColor = c;
    }

    /// <summary>
    /// Blends each channel linearly: fP 0 returns beforeColor and fP 1 returns nextColor, while
    /// alpha is left at 1.
    /// </summary>
    Color calculateProgressColor(Color beforeColor, Color nextColor, float fP) {
        float r = beforeColor.r + (nextColor.r - beforeColor.r) * fP;
        float g = beforeColor.g + (nextColor.g - beforeColor.g) * fP;
        float b = beforeColor.b + (nextColor.b - beforeColor.b) * fP;

        return new Color(r, g, b);
    }
}
