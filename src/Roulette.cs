/*
 * Runs a ticket-paid card roulette. A click spends one saved ticket, then a coroutine slides the
 * row of cards right with a decaying speed. Cards that pass the right edge wrap back to the left
 * end. When the row stops, the card nearest the center is copied as the win display and its reward
 * is added to the saved money and tickets. Only Elements[0] is moved directly: SetOnPositions lays
 * each other card a fixed Distance after it, and RouletteElement raises OnOut when a card passes
 * the edge. The _mover flag blocks the buttons from the start of the spin until the winner is
 * shown.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class Roulette : MonoBehaviour
{
    public RouletteElement[] Elements;
    
    [Tooltip("Карточка, что будет стоять в центре при включении")]
    public int StartIdx;
    [Tooltip("Расстояние между карточками")]
    public float Distance;
    [Tooltip("Множитель загасания скорости. Чем меньше - тем больше времени рулетка будет крутиться")]
    public float SpeedFade;
    [Tooltip("Потолок начальной скорости вращения рулетки")]
    public float StartSpeed;
    [Header("Системные")]
    [Tooltip("Текст с количеством билетов")]
    public Text TicketsCounter;
    [Tooltip("Объект с фоном, что закрывает все во время анимации")]
    public GameObject Darkground;

    /// <summary>
    /// Set to true when Mover starts and back to false in ShowWinner; nothing else changes it.
    /// </summary>
    private bool _mover;
    
    public void StartClick()
    {		
        if (_mover)
            return;

        // A spin costs one ticket. With zero saved tickets the click does nothing, and the reduced
        // count is written before the spin starts.
        int ticketCount = ObscuredPrefs.GetInt("ticket");
        if (ticketCount == 0)
            return;
        else
        {
            ObscuredPrefs.SetInt("ticket", ticketCount - 1 );
            ticketCount -= 1;
            TicketsCounter.text = ObscuredPrefs.GetInt("ticket").ToString();
        }

        // Takes up to 10% off the starting speed so spins differ: StartSpeed 5000 gives a start
        // between 4500 and 5000. Mover moves the row by exactly the speed it loses, so this is
        // also roughly how far the row travels before the settle pass at Distance / 2.
        var randomOffset = Random.Range(0f, StartSpeed * 0.1f);
        StartCoroutine (Mover (StartSpeed - randomOffset, Distance / 2f));
    }

	
	/// <summary>
    /// Вызывать по клику на кнопку "Назад" - закрывает рулетку
    /// </summary>
    public void BackClick()
    {
        // Ignored while a spin runs, so the roulette can't be closed mid-spin.
        if (_mover)
            return;
        gameObject.SetActive (false);
    }

    /// <summary>
	/// Вызывать по клику на кнопку "Билеты"
	/// </summary>
    public void ButTicketsClick()
    {
        if (_mover)
            return;
    }
	
	
    /// <summary>
    /// Called at the end of the settle pass. The win display is a new copy of the center card,
    /// placed at the roulette's origin, so the real cards stay in the strip.
    /// </summary>
    private void ShowWinner()
    {
        Darkground.SetActive (true);
        var centerElement = GetCenterElement ();
        var centerGO = Instantiate (centerElement.gameObject);
        var centerTrans = centerGO.transform;
        centerTrans.SetParent (transform);
        centerTrans.localPosition = Vector3.zero;
        centerTrans.localScale = Vector3.one;

		// Стоит вырубить все дополнительные партиклы , что остались от прошлой рулетки
		// Цифры отбрасываем и оставляем очки
		for (int i = 2; i < centerTrans.childCount; i++)
			centerTrans.GetChild (i).gameObject.SetActive (false);		

		// The agent gets the background so that its OnAnimEnd can hide it and destroy the copy.
		var agent = centerGO.AddComponent<RoulletteWinAgent> ();
		agent.Darkground = Darkground;
		
		var anim = centerGO.GetComponent<Animation> ();
		if (anim != null)
			anim.Play ();
        // Clearing the flag here lets StartClick and BackClick work again.
        _mover = false;

        // The reward is read from the copy's RouletteElement, which carries the center card's
        // serialized reward data.
        var reward = centerGO.GetComponent<RouletteElement>().Reward;
        GetReward(reward.Money, reward.Tickets);
                
        // Shows the ticket count after any ticket reward has been added.
        TicketsCounter.text = ObscuredPrefs.GetInt("ticket").ToString();
        ObscuredPrefs.Save();		
    }

    /// <summary>
    /// Начисляет награду игроку
    /// </summary>
    /// <param name="_money"></param>
    /// <param name="_ticket"></param>
    private void GetReward(int _money, int _ticket)
    {
		// Добавляем деньги
        if (!ObscuredPrefs.HasKey("money"))
        {
            // With no saved money yet, the key is created holding just the reward. Zero or
            // negative rewards write nothing.
            if (_money > 0)
            {
                ObscuredPrefs.SetInt("money", _money);
                ObscuredPrefs.Save();
            }
        }
        else
        {
            if (_money > 0)
            {
                // Otherwise the reward is added to the saved amount and saved at once.
                int currentAmount = ObscuredPrefs.GetInt("money");
                ObscuredPrefs.SetInt("money", currentAmount + _money);
                ObscuredPrefs.Save();
            }
        }

		// Добавляем билеты
        if (!ObscuredPrefs.HasKey("ticket"))
        {
            // Tickets follow the same rule as money.
            if (_ticket > 0)
            {
                ObscuredPrefs.SetInt("ticket", _ticket);
                ObscuredPrefs.Save();
            }
        }
        else
        {
            if (_ticket > 0)
            {
                int currentAmount = ObscuredPrefs.GetInt("ticket");
                ObscuredPrefs.SetInt("ticket", currentAmount + _ticket);
                ObscuredPrefs.Save();
            }
        }
    }
	
    private void OnEnable()
    {
        // Подписываемся под сдвиги для первого элемента
        Elements[0].OnOut += OnFirstOut;
        // HalfSize lets a card move half a slot past the parent's right edge before it wraps.
        Elements[0].HalfSize = Distance / 2f;

        // Инициализируем список
        for (int i = 1; i < Elements.Length; i++)
        {
            Elements[i].Index = i;
            Elements[i].OnOut += OnElementOut;
            Elements[i].HalfSize = Distance / 2f;
        }

        // Инициализируем позиции
        Elements[0].position = -(StartIdx * Distance);
        // With card 0 at -(StartIdx * Distance), the StartIdx card lands on x = 0. For example,
        // StartIdx 3 with Distance 100 puts card 0 at -300 and card 3 at 0.
        SetOnPositions();

        // Пишем текущее количество билетов
        TicketsCounter.text = ObscuredPrefs.GetInt("ticket").ToString();
    }
	
    private void OnDisable()
    {
        // Unsubscribing here stops handlers from piling up each time the roulette is re-enabled.
        Elements[0].OnOut -= OnFirstOut;

        for (int i = 1; i < Elements.Length; i++)
            Elements[i].OnOut -= OnElementOut;
    }

    /// <summary>
    /// Moves a wrapped card one full cycle to the left. With 5 cards, Distance 100 and card 0 at 0,
    /// card 3 at 300 goes to -200, which is 300 - 500.
    /// </summary>
    private void OnElementOut(RouletteElement element)
    {
        // У элемента достигнута верхняя граница - 
        // сдвигаем на 1 ниже первого
        element.position = Elements[0].position - Distance * (Elements.Length-element.Index);
    }

    /// <summary>
    /// When card 0 passes the edge, the anchor itself jumps one cycle left and the other cards are
    /// laid out again from it. Any card that then passes the edge wraps through OnElementOut.
    /// </summary>
    private void OnFirstOut(RouletteElement element)
    {
        // Для первого элемента - сдвигаем по всему блоку
        Elements[0].position = element.position - Elements.Length * Distance;

        // Рассчитываем и применяем позиции
        SetOnPositions();
    }

    /// <summary>
    /// First called with minSpeed Distance / 2. If minSpeed is above 1, it runs again with the
    /// center card's distance from 0 as the start speed and 1 as the floor, which slides that card
    /// to about the center before ShowWinner. Each frame the speed shrinks by the factor SpeedFade
    /// * deltaTime.
    /// </summary>
    private IEnumerator Mover(float startSpeed, float minSpeed)
    {
        _mover = true;

        // Будем тормозить до скорости minSpeed
        float speed = startSpeed;
        while (speed > minSpeed)
        {
            // Обрабатываем 1 кадр - сдвигаем первый элемент и рассчитываем позиции остальных
            float delta = speed * Time.deltaTime * SpeedFade;
            // Caps one frame's move at a full cycle of cards, the amount one wrap shift subtracts.
            if (delta > Elements.Length * Distance)
                delta = Elements.Length * Distance;
            speed -= delta;
            Elements[0].position += delta;
            SetOnPositions();

            yield return null;
        }

        // Если мы еще не на нужном месте - замедлиться до min скорости и перейти к следующему элементу
        if (minSpeed > 1f)
            StartCoroutine(Mover (Mathf.Abs (GetCenterElement ().position), 1f));

        // Если мы на нужном месте - показать победу и закончить
        if (minSpeed == 1f)
            ShowWinner();
    }
	
    /// <summary>
    /// Returns the card at or left of center (position &lt;= 0) that is closest to 0, provided it
    /// is within Distance. If no card qualifies, it falls back to card 0. For positions -30 and 70
    /// it picks the -30 card, which the settle pass then slides right to about 0.
    /// </summary>
    private RouletteElement GetCenterElement()
    {
        // Находим наиболее близкий к центру элемент
        float min = Distance;
        int minIndex = 0;
        for (int i = 0; i < Elements.Length; i++)
        {
            if (Elements[i].position > 0f)
                continue;
            if (Mathf.Abs(Elements[i].position) < min)
            {
                min = Mathf.Abs(Elements[i].position);
                minIndex = i;
            }
        }

        return Elements[minIndex];
    }
	
    /// <summary>
    /// Lays cards 1 to n-1 at fixed Distance steps right of card 0. Each assignment may trigger a
    /// wrap through RouletteElement's position setter.
    /// </summary>
    private void SetOnPositions()
    {
        // Вычисляем позиции
        for (int i = 1; i < Elements.Length; i++)
        {
            Elements[i].position = Elements[0].position + i * Distance;
        }
    }
    
}
