/*
 * Holds the card being viewed on a challenge or break screen, its break-table row, and four
 * display strings and values for its properties. SetCardData is the entry point: it stores the
 * card, looks up the matching CardBreakData by the card's table id, then fills the property arrays
 * through GetString. The Star and Quality checks read cardData, so they depend on SetCardData, or
 * a direct assignment to cardData, having run first. GetRequireData searches the
 * foster-requirement table by level on its own.
 */
namespace Client.Data
{
public class UiChallengeData
{
    public CardBreakData breakData;
    public Client.Data.Card cardData;
    public int selectIndex;
    public int trainPropertyIndex;
    public bool isFromChanlenge;
    public bool isXianshi;
    /// <summary>
    /// The three arrays are fixed at four slots, which matches the fixed 0..3 loop in
    /// SetPropertyString; the same index i lines up a slot across all three.
    /// </summary>
    public string[] propertyStr = new string[4];
    public int[] propertyValue = new int[4];

    public string[] trainProptertyStr = new string[4];

    public UiChallengeData() 
    {
      
    }
    public void SetCardData(Client.Data.Card cardData)
    {
        this.cardData = cardData;
        // The break row is keyed by the card's table id, so a card without a break row leaves
        // breakData as whatever GetById returns for a missing id.
        breakData = Singleton<Table<CardBreakData>>.me.GetById(cardData.data.Id);
        SetPropertyString(breakData);
       
    }

	/// <summary>
	/// Linear scan that returns the first row whose Level equals the argument, or null when no row
	/// matches or the table is empty.
	/// </summary>
	public CardFosterRequireData GetRequireData(int level)
	{
		CardFosterRequireData data;
		for( int i = 0; i < Singleton<Table<CardFosterRequireData>>.me.GetAllData().Count; i++)
		{
			data = Singleton<Table<CardFosterRequireData>>.me.GetAllData()[i] as CardFosterRequireData;
			if(data.Level == level)
			{
				return data;
			}
		}
		
		return null;
	}

    public bool IsMatchCondition()
    {
        bool isOk = false;
        // Both thresholds must hold: a 5-star card of quality 3 fails here even though IsMatchStar
        // passes.
        if (cardData.card.Star >= 5 && cardData.card.Quality >= 4)
        {
            isOk = true;
        }
        else
            isOk = false;

        return isOk;
    }

    public bool IsMatchStar()
    {
        bool isOk = false;
        if (cardData.card.Star >= 5)
        {
            isOk = true;
        }
        else
            isOk = false;

        return isOk;
    }

    public bool IsMatchQuality()
    {
        bool isOk = false;
        if (cardData.card.Quality >= 4)
        {
            isOk = true;
        }
        else
            isOk = false;

        return isOk;
    }

    /// <summary>
    /// Requires BreakProperties, FosterProperties and BreakValues to each have at least four
    /// entries, or indexing throws; afterwards selectIndex and trainPropertyIndex hold the slot-3
    /// ids.
    /// </summary>
    void SetPropertyString(CardBreakData breakDataNow) 
    {
        for (int i = 0; i < 4; i++)
        {
            selectIndex = breakDataNow.BreakProperties[i];
            propertyStr[i] = GetString(selectIndex);

            trainPropertyIndex = breakData.FosterProperties[i];
            trainProptertyStr[i] = GetString(trainPropertyIndex);
        	propertyValue[i] = breakDataNow.BreakValues[i];
        }
    }

    public void SetTrainProtertyString()
    {
        for (int i = 0; i < 4; i++)
        {
            
        }


    }

    string GetProtptyDes(int index)
    {
        CardFosterRuleData trainData = Singleton<Table<CardFosterRuleData>>.me.GetById(index);
        return GetString(trainData.Property);
    }

    /// <summary>
    /// Maps property ids 1 to 13 to localized names; any other id, including 0, yields an empty
    /// string rather than null.
    /// </summary>
    string GetString(int index) 
    {
        string str = null;
        switch (index)
        {
            case 1:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name109);
                break;
            case 2:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name110);
                break;
            case 3:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name111);
                break;
            case 4:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name197);
                break;
            case 5:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name113);
                break;
            case 6:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name114);
                break;
            case 7:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name115);
                break;
            case 8:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name116);
                break;
            case 9:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name117);
                break;
            case 10:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name118);
                break;
            case 11:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name119);
                break;
            case 12:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name120);
                break;
            case 13:
                str = Singleton<StringManager>.me.GetById(StringIndex.Name198);
                break;
            default:
                str = string.Empty;
                break;
        }

        return str;
    }

  
}
}
