/*
 * Defines visual skins for an on-screen four-direction controller. The base class holds scale,
 * position and background alpha helpers, plus virtual hooks for pressing (Down), releasing (Up)
 * and leaving (Out) each direction. A caller runs Init once, calls a Down hook while a direction
 * is held, and calls Up or Out when it ends. Skin1 moves one stick image to the touch point and
 * restores full alpha on release. Skin2 marks the pressed arrow by alpha, and Skin3 swaps each
 * arrow between a normal and a pressed image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuariNex
{
    public class ControllerSkin : MonoBehaviour
    {
        /// <summary>
        /// 움직일때 | 노렐일때 | 처음일때
        /// </summary>
        public enum Action
        {
            Alpha,
        }

        /// <summary>
        /// 더하기 | 빼기
        /// </summary>
        public enum ActionType
        {
            Plus,
            Minus,
        }

        /// 하위에서만 쓰는 공용 변수
        private RectTransform _RectTransform;
        /// <summary>
        /// 자신이 붙은 renctransform 밑에 Transform
        /// </summary>
        public RectTransform m_Background;
        /// <summary>
        /// Lower bound for the stick alpha while Skin1 fades. The base Init sets it to 0.3, and
        /// Skin2 and Skin3 Init do not call the base.
        /// </summary>
        [HideInInspector]
        public float m_AlphaMin;
        /// <summary>
        /// 배경 이미지
        /// </summary>
        [HideInInspector]
        protected Image m_ImageBackground;

        /// 돌리는 앵글
        public RectTransform m_RectTransform
        {
            get
            {
                // The RectTransform is looked up once and cached. GetComponent runs again only
                // when the cached reference is null or destroyed.
                if (_RectTransform == null)
                {
                    _RectTransform = GetComponent<RectTransform>();
                }
                return _RectTransform;
            }
        }

        /// <summary>
        /// The base Init only sets the alpha floor; subclasses that fade the stick call it from their own Init.
        /// </summary>
        public virtual void Init()
        {
            m_AlphaMin = 0.3f;
        }

        /// <summary>
        /// Only x and y are set; z keeps its current value, so depth scaling is unchanged.
        /// </summary>
        public void SetScale(float scale)
        {
            Vector3 localScale = m_RectTransform.localScale;
            localScale.x = scale;
            localScale.y = scale;
            m_RectTransform.localScale = localScale;
        }

        /// <summary>
        /// Writes anchoredPosition, so x and y are measured from the rect's anchors, not in world
        /// or screen space.
        /// </summary>
        public void SetPosition(float x, float y)
        {
            Vector2 pos = m_RectTransform.anchoredPosition;

            pos.x = x;
            pos.y = y;

            m_RectTransform.anchoredPosition = pos;
        }


        /// <summary>
        /// The base press hooks ignore pos and only pass the frame time to MinusAlphaBackground.
        /// </summary>
        public virtual void DownLeft(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
        }

        public virtual void DownTop(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
        }

        public virtual void DownRight(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
        }

        public virtual void DownBottom(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
        }

        /// <summary>
        /// The base release hooks pass the frame time on and then call the matching Out hook. Skin2
        /// and Skin3 override only Out, so their releases run through here.
        /// </summary>
        public virtual void UpLeft(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            OutLeft();
        }

        public virtual void UpTop(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            OutTop();
        }

        public virtual void UpRight(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            OutRight();
        }

        public virtual void UpBottom(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            OutBottom();
        }

        
        /// <summary>
        /// In the base class the Out hooks do nothing; subclasses reset or hide the matching
        /// direction.
        /// </summary>
        public virtual void OutLeft()
        {
            
        }

        public virtual void OutTop()
        {
            
        }

        public virtual void OutRight()
        {
            
        }

        public virtual void OutBottom()
        {
        }


        /// <summary>
        /// Background 사분면을 벗어났을때 Background 이미지를 재조정합니다.
        /// </summary>
        /// <param name="alpha"></param>
        protected void SetAlphaBackground(float alpha)
        {
            // Needs m_ImageBackground, which only Skin1 and Skin2 Init assign, and only when
            // m_Background is set.
            Color col = m_ImageBackground.color;
            col.a = alpha;
            m_ImageBackground.color = col;
        }

        protected void MinusAlphaBackground(float value)
        {
        }


        
    }

    /// <summary>
    /// 단순히 색상만 변경해주면 되는 타입
    /// </summary>
    public class Skin1 : ControllerSkin
    {
        /// <summary>
        /// 자신이 붙은 renctransform 밑에 Transform
        /// </summary>
        [HideInInspector]
        public RectTransform m_Stick;
        /// 스틱 이미지
        protected Image m_ImageStick;


        /// <summary>
        /// Calls base.Init first so m_AlphaMin is 0.3 before any fading. An image lookup is skipped
        /// when its RectTransform is unset, and that image stays null.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (m_Background != null)
            {
                m_ImageBackground = m_Background.transform.GetComponent<Image>();
            }
            if (m_Stick != null)
            {
                m_ImageStick = m_Stick.transform.GetComponent<Image>();
            }
        }



        /// <summary>
        /// Every press frame dims the background and stick by the frame time and moves the stick to
        /// the touch point. All four directions behave the same.
        /// </summary>
        public override void DownLeft(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            MinusAlphaStick(Time.deltaTime);
            SetPositionStick(pos);
        }

        public override void DownTop(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            MinusAlphaStick(Time.deltaTime);
            SetPositionStick(pos);
        }

        public override void DownRight(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            MinusAlphaStick(Time.deltaTime);
            SetPositionStick(pos);
        }

        public override void DownBottom(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);
            MinusAlphaStick(Time.deltaTime);
            SetPositionStick(pos);
        }

        /// <summary>
        /// Release skips the base fade and goes straight to the Out reset.
        /// </summary>
        public override void UpLeft(Vector3 pos)
        {
            OutLeft();
        }

        public override void UpTop(Vector3 pos)
        {
            OutTop();
        }

        public override void UpRight(Vector3 pos)
        {
            OutRight();
        }

        public override void UpBottom(Vector3 pos)
        {
            OutBottom();
        }

        
        /// <summary>
        /// Restores both alphas to 1. Passing this rect's own position gives a zero offset, which
        /// recentres the stick.
        /// </summary>
        public override void OutLeft()
        {
            SetAlphaBackground(1f);
            SetAlphaStick(1f);
            SetPositionStick(m_RectTransform.position);
        }

        public override void OutTop()
        {
            SetAlphaBackground(1f);
            SetAlphaStick(1f);
            SetPositionStick(m_RectTransform.position);
        }

        public override void OutRight()
        {
            SetAlphaBackground(1f);
            SetAlphaStick(1f);
            SetPositionStick(m_RectTransform.position);
        }

        public override void OutBottom()
        {
            SetAlphaBackground(1f);
            SetAlphaStick(1f);
            SetPositionStick(m_RectTransform.position);
        }

        private bool SetPositionStick(Vector3 postion)
        {
            // The world-space difference is written straight into localPosition. For example, a
            // touch at (520,300,0) with this rect at (500,300,0) gives a local offset of (20,0,0).
            // It lines up on screen only when the stick's parent has unit scale and no rotation.
            m_Stick.localPosition = postion - m_RectTransform.position;
            return true;
        }

        /// <summary>
        /// Background 특정 알파값을 직접 넣습니다.
        /// </summary>
        /// <param name="alpha"></param>
        private void SetAlphaStick(float alpha)
        {
            Color col = m_ImageStick.color;
            col.a = alpha;
            m_ImageStick.color = col;
        }

        /// <summary>
        /// Background 특정 알파값을 더하거나 뺍니다.
        /// </summary>
        /// <param name="value"></param>
        private void MinusAlphaStick(float value)
        {
            Color col = m_ImageStick.color;
            // Example: alpha 1 with a deltaTime of 0.02 becomes 0.98. Below m_AlphaMin (0.3) it is
            // held at the floor, so a held stick reaches 0.3 after about 0.7 s.
            col.a = col.a - value;

            if (col.a < m_AlphaMin)
            {
                col.a = m_AlphaMin;
            }
            m_ImageStick.color = col;
        }
    }

    /// <summary>
    /// Four arrow images. While a direction is held, its arrow gets m_choiceAlpha and the other
    /// three get m_notChoiceAlpha; Out hides an arrow with alpha 0.
    /// </summary>
    public class Skin2 : ControllerSkin
    {
        
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Left;
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Top;
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Right;
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Bottom;
        public RectTransform m_Background_TouchUp;
        public RectTransform m_Background_TouchDown;

        /// 왼쪽 스틱 이미지
        protected Image m_ImageLeft;
        /// 위쪽 스틱 이미지
        protected Image m_ImageTop;
        /// 오른쪽 스틱 이미지
        protected Image m_ImageRight;
        /// 밑쪽 스틱 이미지
        protected Image m_ImageBottom;  
        protected Image m_ImageBackground_TouchUp;
        protected Image m_ImageBackground_TouchDown; 

        /// <summary>
        /// 1 for the pressed arrow and 0.4 for the other three.
        /// </summary>
        private float m_choiceAlpha = 1f;
        private float m_notChoiceAlpha = 0.4f;

        /// <summary>
        /// Gets each arrow's Image from its RectTransform. All four arrows need an Image, because
        /// the Out calls below read each arrow's color.
        /// </summary>
        public override void Init()
        {
            if (m_Background != null)
            {
                m_ImageBackground = m_Background.transform.GetComponent<Image>();
            }
            if (m_Left != null)
            {
                m_ImageLeft = m_Left.transform.GetComponent<Image>();
            }
            if (m_Top != null)
            {
                m_ImageTop = m_Top.transform.GetComponent<Image>();
            }
            if (m_Right != null)
            {
                m_ImageRight = m_Right.transform.GetComponent<Image>();
            }
            if (m_Bottom != null)
            {
                m_ImageBottom = m_Bottom.transform.GetComponent<Image>();
            }
            if(m_ImageBackground_TouchUp != null)
            {
                m_ImageBottom = m_Background_TouchUp.transform.GetComponent<Image>();
            }
            if(m_ImageBackground_TouchDown != null)
            {
                m_ImageBottom = m_Background_TouchDown.transform.GetComponent<Image>();
            }
            // Calling every Out hook here starts all four arrows at alpha 0, hidden until a press.
            OutLeft();
            OutTop();
            OutRight();
            OutBottom();
        }


        /// <summary>
        /// Example: holding left gives left 1 and the rest 0.4. On release the base UpLeft calls
        /// OutLeft, which sets left to 0 while the others stay at 0.4.
        /// </summary>
        public override void DownLeft(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);

            SetAlphaTop(m_notChoiceAlpha);
            SetAlphaRight(m_notChoiceAlpha);
            SetAlphaBottom(m_notChoiceAlpha);
            SetAlphaLeft(m_choiceAlpha);
        }

        public override void DownTop(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);

            SetAlphaTop(m_choiceAlpha);
            SetAlphaRight(m_notChoiceAlpha);
            SetAlphaBottom(m_notChoiceAlpha);
            SetAlphaLeft(m_notChoiceAlpha);
        }

        public override void DownRight(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);

            SetAlphaTop(m_notChoiceAlpha);
            SetAlphaRight(m_choiceAlpha);
            SetAlphaBottom(m_notChoiceAlpha);
            SetAlphaLeft(m_notChoiceAlpha);
        }

        public override void DownBottom(Vector3 pos)
        {
            MinusAlphaBackground(Time.deltaTime);

            SetAlphaTop(m_notChoiceAlpha);
            SetAlphaRight(m_notChoiceAlpha);
            SetAlphaBottom(m_choiceAlpha);
            SetAlphaLeft(m_notChoiceAlpha);
        }

        /// <summary>
        /// Out hides only its own arrow; the other three keep the alpha set by the last press.
        /// </summary>
        public override void OutLeft()
        {
            SetAlphaLeft(0);
        }

        public override void OutTop()
        {
            SetAlphaTop(0);
        }

        public override void OutRight()
        {
            SetAlphaRight(0);
        }

        public override void OutBottom()
        {
            SetAlphaBottom(0);
        }

        /// <summary>
        /// Background 특정 알파값을 직접 넣습니다.
        /// </summary>
        /// <param name="alpha"></param>
        private void SetAlphaLeft(float alpha)
        {
            Color col = m_ImageLeft.color;
            // Skips the write when the alpha already matches, so held frames do not rewrite the
            // color. The exact float compare works because only the constants 0, 0.4 and 1 are
            // passed.
            if (col.a == alpha)
            {
                return;
            }
            col.a = alpha;
            m_ImageLeft.color = col;
        }

        /// <summary>
        /// Background 특정 알파값을 직접 넣습니다.
        /// </summary>
        /// <param name="alpha"></param>
        private void SetAlphaTop(float alpha)
        {
            Color col = m_ImageTop.color;
            if (col.a == alpha)
            {
                return;
            }
            col.a = alpha;
            m_ImageTop.color = col;
        }

        /// <summary>
        /// Background 특정 알파값을 직접 넣습니다.
        /// </summary>
        /// <param name="alpha"></param>
        private void SetAlphaRight(float alpha)
        {
            Color col = m_ImageRight.color;
            if (col.a == alpha)
            {
                return;
            }
            col.a = alpha;
            m_ImageRight.color = col;
        }

        /// <summary>
        /// Background 특정 알파값을 직접 넣습니다.
        /// </summary>
        /// <param name="alpha"></param>
        private void SetAlphaBottom(float alpha)
        {
            Color col = m_ImageBottom.color;
            if (col.a == alpha)
            {
                return;
            }
            col.a = alpha;
            m_ImageBottom.color = col;
        }
    }
    
    /// <summary>
    /// Each arrow has a normal Image and a pressed Image, and every Set call enables exactly one of
    /// the pair.
    /// </summary>
    public class Skin3 : ControllerSkin
    {
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Left;
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Top;
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Right;
        /// RenctTransform에 해당하는 Transform
        public RectTransform m_Bottom;
        /// 왼쪽 스틱 이미지
        public Image m_ImageLeft;
        /// 위쪽 스틱 이미지
        public Image m_ImageTop;
        /// 오른쪽 스틱 이미지
        public Image m_ImageRight;
        /// 밑쪽 스틱 이미지
        public Image m_ImageBottom;

        public Image m_ImageLeft_down;
        public Image m_ImageTop_down;
        public Image m_ImageRight_down;
        public Image m_ImageBottom_down;


        /// <summary>
        /// Does not call base.Init; it starts every arrow in its normal image. All eight Image
        /// fields must be assigned in the Inspector, or the Set calls throw.
        /// </summary>
        public override void Init()
        {
            SetTop(false);
            SetBottom(false);
            SetLeft(false);
            SetRight(false);
        }

        /// <summary>
        /// true shows the pressed image and hides the normal one; false does the reverse.
        /// </summary>
        private void SetTop(bool isDown)
        {
            m_ImageTop_down.enabled = isDown;
            m_ImageTop.enabled = !isDown;
        }

        private void SetBottom(bool isDown)
        {
            m_ImageBottom_down.enabled = isDown;
            m_ImageBottom.enabled = !isDown;
        }

        private void SetLeft(bool isDown)
        {
            m_ImageLeft_down.enabled = isDown;
            m_ImageLeft.enabled = !isDown;
        }

        private void SetRight(bool isDown)
        {
            m_ImageRight_down.enabled = isDown;
            m_ImageRight.enabled = !isDown;
        }

        /// <summary>
        /// Pressing one direction releases the other three, so only one arrow looks pressed even
        /// when input jumps straight between directions.
        /// </summary>
        public override void DownLeft(Vector3 pos)
        {
            SetTop(false);
            SetRight(false);
            SetBottom(false);
            SetLeft(true);
        }

        public override void DownTop(Vector3 pos)
        {
            SetTop(true);
            SetRight(false);
            SetBottom(false);
            SetLeft(false);
        }

        public override void DownRight(Vector3 pos)
        {
            SetTop(false);
            SetRight(true);
            SetBottom(false);
            SetLeft(false);
        }

        public override void DownBottom(Vector3 pos)
        {
            SetTop(false);
            SetRight(false);
            SetBottom(true);
            SetLeft(false);
        }

        /// <summary>
        /// Out returns only this arrow to its normal image.
        /// </summary>
        public override void OutLeft()
        {
            SetLeft(false);
        }

        public override void OutTop()
        {
            SetTop(false);
        }

        public override void OutRight()
        {
            SetRight(false);
        }

        public override void OutBottom()
        {
            SetBottom(false);
        }
    }
}
