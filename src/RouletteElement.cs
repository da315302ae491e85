using UnityEngine;

public class RouletteElement : MonoBehaviour
{
    [System.Serializable]
    public class RewardData
    {
        public int Money;
        public int Tickets;
    }

    public delegate void OutAction(RouletteElement element);
    /// <summary>
    /// Set by Roulette. Elements[0] keeps 0.
    /// </summary>
    public int Index { get; set; }
    public float HalfSize { get; set; }

    public RewardData Reward;

    public event OutAction OnOut;

    /// <summary>
    /// Позиция (по оси Х) элемента. После присвоения сверяет с ограничениями.
    /// 
    /// Внимание!!! Предполагается, что это свойство работает с RectTransform!
    /// </summary>
    public float position
    {
        get
        {
            return transform.localPosition.x;
        }
        set
        {
            transform.localPosition = new Vector3(value, transform.localPosition.y, transform.localPosition.z);
            // The card has passed the right border by HalfSize. The handler must move it back, or
            // this fires again on every set.
            if (transform.localPosition.x > _border + HalfSize)
                if (OnOut != null)
                    OnOut(this);
        }
    }

    /// <summary>
    /// Правая граница - чтоб понять, когда пора сдвигать вправо.
    /// </summary>
    private float _border;

    private void Awake()
    {
        if (transform.parent != null)
        {
            var rt = transform.parent.GetComponent<RectTransform>();
            // Without a parent, _border stays 0.
            _border = rt.rect.width / 2f;
        }
    }
}
