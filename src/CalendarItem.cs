/*
 * Sets up one calendar day cell each time it is enabled, from the day values, star count and
 * played flag assigned beforehand. A day later than the current day shows only its number in the
 * disabled text, with the stars and shield hidden. The current day and earlier days show the
 * shield and all three star slots, tinted by GainedStar. The shield colour depends on whether the
 * day was played. The current day instead gets the coloured sprite with a white tint.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalendarItem : MonoBehaviour {
    public Color DisabledColor;
    public Color EnabledColor;

    public Color DisabledStarColor;
    public Color EnabledStarColor;

    public Text EnabledDayofMonthText;
    public Text DisabledDayofMonthText;
    public Image Shield;
    public Image Star1;
    public Image Star2;
    public Image Star3;

    /// <summary>
    /// Three or more lights all three stars, and zero or less lights none.
    /// </summary>
    public int GainedStar;
    public int NowDayofMonth;
    public int ItemDayofMonth;
    public bool isplayed;

    public Sprite ColoredSprite;
    public Sprite WhiteSprite;

    public CalendarItem(int gainedStar,int nowDayofMonth,int itemDayofMonth,bool isplayed)
    {
        GainedStar = gainedStar;
        NowDayofMonth = nowDayofMonth;
        ItemDayofMonth = itemDayofMonth;
        this.isplayed = isplayed;

    }

	/// <summary>
	/// Runs only on enable, so fields changed later take effect after the object is disabled and
	/// enabled again.
	/// </summary>
	void OnEnable () {
        //Disabled Day
        if (ItemDayofMonth>NowDayofMonth)
        {
            // Future days hide the star objects entirely, while disabled stars on past days stay
            // visible.
            Star1.gameObject.SetActive(false);
            Star2.gameObject.SetActive(false);
            Star3.gameObject.SetActive(false);
            Shield.enabled = false;
            EnabledDayofMonthText.gameObject.SetActive(false);
            DisabledDayofMonthText.text = ItemDayofMonth.ToString();
            DisabledDayofMonthText.gameObject.SetActive(true);
        }
        //Enabled Day
        else if (ItemDayofMonth<=NowDayofMonth)
        {
            //Stars
            if (GainedStar>2)
            {
                EnableStar(Star1);
                EnableStar(Star2);
                EnableStar(Star3);
            }
            else if (GainedStar > 1)
            {
                // For example, GainedStar 2 fails the first test, passes this one, and gives two
                // lit stars and one dim star.
                EnableStar(Star1);
                EnableStar(Star2);
                DisableStar(Star3);
            }
            else if (GainedStar > 0)
            {               
                EnableStar(Star1);
                DisableStar(Star2);
                DisableStar(Star3);
            }
            else
            {
                DisableStar(Star1);
                DisableStar(Star2);
                DisableStar(Star3);
            }
            Shield.enabled = true;
            //Shield
            if (isplayed)
            {
                Shield.color = EnabledColor;
                EnabledDayofMonthText.color = Color.white;
            }
            else
            {
                Shield.color = DisabledColor;
                // Copies the disabled text colour, so an unplayed past day's number matches the
                // look of a future day.
                EnabledDayofMonthText.color = DisabledDayofMonthText.color;
            }
                
            if (ItemDayofMonth==NowDayofMonth)
            {
                // Overrides the played or unplayed colour set just above. A white tint leaves the
                // coloured sprite's own colours unchanged.
                Shield.sprite = ColoredSprite;
                Shield.color = Color.white;
            }
            else
            {
                Shield.sprite = WhiteSprite;
            }

            // Day of Month
            EnabledDayofMonthText.gameObject.SetActive(true);
            EnabledDayofMonthText.text = ItemDayofMonth.ToString();
            DisabledDayofMonthText.gameObject.SetActive(false);
        }
    }
	
    void EnableStar(Image star)
    {
        star.gameObject.SetActive(true);
        star.color = EnabledStarColor;
    }
    void DisableStar(Image star)
    {
        // Keeps the star active but tinted, because a star hidden for a future day must reappear
        // when the cell is reused for a past day.
        star.gameObject.SetActive(true);
        star.color = DisabledStarColor;
    }

}
