// Stand-in for UnityEngine.UI's Image (sprite, fill amount, native size).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the RectTransform to the sprite's pixel size.
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite != null && rt != null)
            {
                rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }
}
