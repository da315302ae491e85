/*
 * Runs a daily login reward streak, keeping the last claim time (Unix seconds) and the current day
 * number in PlayerPrefs. On claim it adds money and tickets to totals in ObscuredPrefs. Start
 * loads the saved state, backdates a first-run claim time so the bonus is ready at once, then
 * fills the DayController panels. Update calls Updater every frame, which resets the streak after
 * 48 hours and redraws the countdowns. GetBonusClick pays the current day, moves the claim time
 * and day forward, saves, and redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyBonus : MonoBehaviour
{
    public Sprite MoneySprite, MoneyAndTickes;
    [Tooltip("Цвет кнопки \"GET BONUS\"")]
    public Color ButtonColor = new Color32(203,199,3,255);
    [Tooltip("Цвет текста кнопки \"GET BONUS\"")]
    public Color ButtonTextColor = Color.black;
    public Reward[] DayReward;
    public List<DayController> _days = new List<DayController>(4);

    private int _lastDate;
    private int _curDay;

    DateTime timeLastVisit;
    DateTime nowTime;

    public bool readyDailyBonus
    {
        get
        {
            // True once more than 86400 seconds (24 hours) have passed since the last claim.
            return _lastDate + 86400 < GetCurrentUnixTime();
        }
    }

    public void GetBonusClick()
    {
        // _curDay counts from 1 and the reward table from 0, so day 1 reads DayReward[0].
        Reward rew = GetReward(_curDay - 1);
        GetReward(rew.Money, rew.Tickets);

        // Backdating by one second lets the strict comparison in readyDailyBonus pass exactly 24
        // hours later.
        _lastDate = GetCurrentUnixTime() - 1;
        _curDay += 1;
        SaveData();

        UpdateBoardInfo();
    }


    /// <summary>
    /// Adds to the running totals. The ticket key is written only for a positive ticket amount, so
    /// a money-only reward never creates it.
    /// </summary>
    private void GetReward(int _money, int _ticket)
    {
        if (!ObscuredPrefs.HasKey("money"))
        {
            ObscuredPrefs.SetInt("money", _money);
            ObscuredPrefs.Save();
        }
        else
        {
            int _tmp = ObscuredPrefs.GetInt("money");

            ObscuredPrefs.SetInt("money", _tmp + _money);

            ObscuredPrefs.Save();
        }

        if (!ObscuredPrefs.HasKey("ticket"))
        {
            if (_ticket > 0)
            {
                ObscuredPrefs.SetInt("ticket", _ticket);
                ObscuredPrefs.Save();
            }
            return;
        }
        if (_ticket > 0)
        {
            int _tmpTicket = ObscuredPrefs.GetInt("ticket");
            ObscuredPrefs.SetInt("ticket", _tmpTicket + _ticket);

            ObscuredPrefs.Save();
        }
    }

    void Start()
    {
        LoadData();
        if (_lastDate == 0)
        {
            // 86401 seconds ago makes the bonus ready immediately but stays under the
            // 172800-second limit, so Updater does not reset the streak.
            _lastDate = GetCurrentUnixTime() - 86401;
            SaveData();
        }
        UpdateBoardInfo();
    }

    void UpdateBoardInfo()
    {
        for (int i = 0; i < _days.Count; i++)
        {
            // Panel i previews day _curDay + i; days past the table reuse its last entry.
            Reward rew = GetReward(_curDay + i - 1);
            string _bonus = string.Empty;
            if (rew.Tickets != 0)
            {
                _bonus = "+" + rew.Tickets.ToString() + " Ticket\n+" + rew.Money.ToString();
            }
            else
            {
                _bonus = "+$" + rew.Money.ToString();
            }

            int _curDat = _curDay + i;
            _days[i].Set("Day " + _curDat.ToString(), _curDat == 1 ? MoneySprite : MoneyAndTickes, _bonus, string.Empty, true);
        }
        Updater();
    }

    void Updater()
    {
        // More than 48 hours without a claim resets the streak to day 1. The claim time is set so
        // the bonus stays claimable.
        if (_lastDate + 172800 < GetCurrentUnixTime())
        {
            _lastDate = GetCurrentUnixTime() - 172800;
            _curDay = 1;
            SaveData();
            UpdateBoardInfo();
        }

        if (readyDailyBonus)
            _days[0].SetBottom("GET BONUS", ButtonColor, ButtonTextColor, true);

        int curUnixTime = GetCurrentUnixTime() - _lastDate;
        // Panel i counts down to (i+1)×24 hours after the last claim; for example, after 30 hours
        // panel 1 shows 18:00:00.
        for (int i = 0; i < 4; i++)
        {
            if (readyDailyBonus && i == 0)
                continue;

            TimeSpan _TimeSpan = TimeSpan.FromSeconds(86400 * (i + 1) - curUnixTime);

            // Whole days are folded into the hour count, so 25 hours shows as 25:00:00.
            int _IntHour = _TimeSpan.Days > 0 ? _TimeSpan.Days * 24 + _TimeSpan.Hours : _TimeSpan.Hours;

            string _bottom = (_IntHour < 10 ? "0" : string.Empty) + _IntHour.ToString() + ":" + (_TimeSpan.Minutes < 10 ? "0" : string.Empty) + _TimeSpan.Minutes.ToString() + ":" + (_TimeSpan.Seconds < 10 ? "0" : string.Empty) + _TimeSpan.Seconds.ToString();
            _days[i].SetBottom(_bottom, Color.clear, Color.clear, false);
        }
    }

    void Update()
    {
        Updater();
    }

    Reward GetReward(int day)
    {
        if (day >= DayReward.Length) return DayReward[DayReward.Length - 1];
        return DayReward[day];
    }

    #region DataSave
    void LoadData()
    {
        _lastDate = PlayerPrefs.GetInt("DailyLastDate", 0);
        _curDay = PlayerPrefs.GetInt("DailyDay", 1);
    }

    void SaveData()
    {
        PlayerPrefs.SetInt("DailyLastDate", _lastDate);
        PlayerPrefs.SetInt("DailyDay", _curDay);
    }

    int GetCurrentUnixTime()
    {
        // Whole seconds since the Unix epoch in UTC, truncated to int.
        return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }
    #endregion

    [Serializable]
    public class Reward
    {
        public int Money, Tickets;
    }
}
