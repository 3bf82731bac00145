using UnityEngine;

namespace Origin
{
    /// <summary>
    /// On-screen debug readout of input. Each frame it writes mouse data to one TextMesh and touch
    /// data to another. Start only warns about a missing mesh, and Update skips any mesh that is
    /// unassigned. The mouse line shows the screen position, the point that Camera.main maps it to
    /// and the left and right button states. The touch line starts with the touch count and appends
    /// position, phase, tap count, finger ID and movement delta for each touch. While touches
    /// exist, the mouse mesh is overwritten with a phase word.
    /// </summary>
    public class orInputInfoText : MonoBehaviour
    {
        public TextMesh m_TextMesh_Mouse;
        public TextMesh m_TextMesh_Touch;
        /// <summary>
        /// This string sits in an inspector field; the code shown here never reads it.
        /// </summary>
        public string m_Bug = "神样Bug:.禁止绑定此脚本的对象Disable，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。";
        //		A:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。
        //		B:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。
        //		C:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。
        //		D:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。
        //		E:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。
        //		F:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。
        //		G:禁止挂在被Disable的gameobject上，否则将会导致：仅仅在第一次启动游戏并且仅仅在第一次绘制墨水时使整个游戏卡住4秒钟左右，以后就不会卡住。原因不明。。。。。。。

        // Use this for initialization
        void Awake()
        {
        }
        void Start()
        {
            if (m_TextMesh_Mouse == null)
            {
                Debug.LogWarning("Warning: orInputInfoText. m_TextMesh_Mouse == null");
            }
            if (m_TextMesh_Touch == null)
            {
                Debug.LogWarning("Warning: orInputInfoText. m_TextMesh_Touch == null");
            }
        }


        // Update is called once per frame
        void Update()
        {
            if (m_TextMesh_Mouse != null)
            {
                // Input.mousePosition has z 0, so the world point is taken at distance 0 from
                // Camera.main. This line throws if no camera is tagged as main.
                m_TextMesh_Mouse.text = "Mouse:P_Screen[" + Input.mousePosition + "] P_World[" + Camera.main.ScreenToWorldPoint(Input.mousePosition) + "] BL[" + Input.GetMouseButton(0) + "] BR[" + Input.GetMouseButton(1) + "] ";
            }
            if (m_TextMesh_Touch != null)
            {
                // The text is reset with the count and then grown with one segment per touch, so
                // it never carries over from the last frame.
                m_TextMesh_Touch.text = "Touch Count:[" + Input.touchCount + "] ";
                for (int i = 0; i < Input.touchCount; i++)
                {
                    m_TextMesh_Touch.text += "P:[" + Input.touches[i].position + "] state:[" + Input.touches[i].phase + "] tapCount:[" + Input.touches[i].tapCount + "]fingerID:[" + Input.touches[i].fingerId + "]deltaPos:[" + Input.touches[i].deltaPosition + "]";
                    // Without a mouse mesh, only the phase words are skipped; the touch details
                    // above were already appended.
                    if (m_TextMesh_Mouse == null)
                    {
                        continue;
                    }
                    // The last touch in the loop decides the word. With two touches, Moved then
                    // Began, the mesh reads Moved, because Began matches no branch and leaves the
                    // earlier text. With only Began or Canceled touches, it keeps the mouse
                    // readout written earlier this frame.
                    if (Input.touches[i].phase == TouchPhase.Ended)
                    {
                        m_TextMesh_Mouse.text = " touchEnded ";
                    }
                    else if (Input.touches[i].phase == TouchPhase.Stationary)
                    {
                        m_TextMesh_Mouse.text = " Stationary ";
                    }
                    else if (Input.touches[i].phase == TouchPhase.Moved)
                    {
                        m_TextMesh_Mouse.text = " Moved ";
                    }
                }
            }
        }
    }

}
