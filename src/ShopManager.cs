/*
 * Runs the shop screen: tabs, car groups, and one confirm window shared by car and bonus purchases
 * paid in coins. Car states in GlobalData.Cars are 0 (locked, priced), 1 (owned) or 2 (selected),
 * and PriceCar lays out twelve cars in four groups of three. Each group's selected car sprite is
 * copied into GlobalData.currentPlayer at the group's index. The Open methods record the pending
 * item and set one of two flags, and BuyCars and BuyBonus act only when their own flag is set.
 * After a change, CarManager, ManagerMainCar and BonusManager redraw the UI from GlobalData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public Transform Selector;
    /// <summary>
    /// Single dialog for both purchase kinds; the prompt Text is the first child of its first
    /// child.
    /// </summary>
    public GameObject ConfimWindow;
    /// <summary>
    /// One image per car group, showing that group's sprite from GlobalData.currentPlayer.
    /// </summary>
    public Image[] MainCars;
    /// <summary>
    /// Car buttons indexed like GlobalData.Cars; each needs children named lock and price, and its
    /// own Image sprite is what becomes the selected car.
    /// </summary>
    public GameObject[] Cars;
    /// <summary>
    /// Price-tag sprites indexed by car state: 0 locked, 1 owned, 2 selected; BonusManager reuses
    /// entries 0 and 2.
    /// </summary>
    public Sprite[] TitlePriceCar;
    /// <summary>
    /// Bonus tags indexed like GlobalData.Bonus; entry 0 is never touched.
    /// </summary>
    public Image[] TitlePriceBonus;
    [Space(10)]
    public Image[] MainButton;
    public GameObject[] WindowShop;
    public Sprite[] MainButtonEnableSprite;
    public Sprite[] MainButtonDisableSprite;
    [Space(10)]
    public GameObject[] GroupCars;
    public Image[] ButtonImageGroup;
    public Sprite[] enableButtonGroupSprite;
    public Sprite[] disableButtonGroupSprite;

    /// <summary>
    /// Car index i belongs to group i / 3, so the first car of each group is free; for example
    /// index 8 is the third car of group 2 and costs 500.
    /// </summary>
    int[] PriceCar = new int[]
    {
          0, 300, 500,      // Типа машины типа 1
          0, 300, 500,      // Типа машины типа 2
          0, 300, 500,      // Типа машины типа 3
          0, 300, 500       // Типа машины типа 4
    };

    /// <summary>
    /// Car index awaiting confirmation, read by BuyCars.
    /// </summary>
    public int CurentBuyCar;
    /// <summary>
    /// Bonus index awaiting confirmation; chooses the branch in BuyBonus.
    /// </summary>
    private int CurentBuyBonus;

    /// <summary>
    /// Used for the coin check and the prompt text; BuyBonus deducts the same amounts as literals.
    /// </summary>
    int[] PriceBonus = new int[]
    {
        500, 1500, 1750, 2000
    };

    /// <summary>
    /// Which purchase the shared confirm window currently stands for; each Open method sets one
    /// flag and clears the other.
    /// </summary>
    bool OpenConfimCar, OpenConfimBonus;

    void Start()
    {
        // CarManager runs first because it fills GlobalData.currentPlayer from the selected cars,
        // which ManagerMainCar then displays.
        CarManager();
        ManagerMainCar();
        BonusManager();
    }

    void ManagerMainCar()
    {
        for(int x = 0; x < MainCars.Length; x++)
        {
            // Null entries are skipped and keep the sprite set in the scene; currentPlayer needs
            // at least MainCars.Length entries.
            if(GlobalData.currentPlayer[x] != null)
                MainCars[x].sprite = GlobalData.currentPlayer[x];
        }
    }

    // Выбор меню магазина: машины, бонусы, маркетинг
    public void SelectWindowsShop(int _type)
    {
        // Only the tab equal to _type gets its enabled sprite and window; an out-of-range _type
        // hides every tab.
        for (int i = 0; i < MainButton.Length; i++)
            if (i == _type)
            {
                MainButton[i].sprite = MainButtonEnableSprite[i];
                WindowShop[i].SetActive(true);
            }
            else
            {
                MainButton[i].sprite = MainButtonDisableSprite[i];
                WindowShop[i].SetActive(false);
            }
    }

    // Выбор группы машин: Типы Машин 1 : 2 : 3 : 4
    public void SelectGroupCars(int _type)
    {
        // Same one-of-many pattern: only the group at _type is active, and an out-of-range value
        // hides them all.
        for (int i = 0; i < GroupCars.Length; i++)
            if (i == _type)
            {
                GroupCars[i].SetActive(true);
                ButtonImageGroup[i].sprite = enableButtonGroupSprite[i];
            }
            else
            {
                GroupCars[i].SetActive(false);
                ButtonImageGroup[i].sprite = disableButtonGroupSprite[i];
            }
    }

    // Открыть окно подтверждения
    public void OpenConfimBuyCar(int _number)
    {
        // The flag is set before the state check so the direct BuyCars call below passes its
        // guard; a car already selected (state 2) changes nothing else.
        CurentBuyCar = _number;
        OpenConfimCar = true;
        OpenConfimBonus = false;

        // Есть возможность выбрать машину для покупки
        if (GlobalData.Cars[CurentBuyCar] == 0)
        {
            // Locked car: only the prompt is shown, and the purchase waits for a later BuyCars
            // call.
            ConfimWindow.SetActive(true);

            ConfimWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                "Buy " + Cars[CurentBuyCar].name + " for " + PriceCar[CurentBuyCar] + " cristals ?";
        }
        // Выбор уже приобритенной машины
        else if(GlobalData.Cars[CurentBuyCar] == 1)
        {
            // An owned car needs no confirmation and is selected at once.
            BuyCars();
        }
    }

    public void BuyCars()
    {
        // Without a pending car from OpenConfimBuyCar this does nothing.
        if (!OpenConfimCar) return;

        switch (GlobalData.Cars[CurentBuyCar])
        {
            case 0:
                // Покупка
                if (GlobalData._coin < PriceCar[CurentBuyCar]) return;
                // Buying sets the car straight to selected (2); a coin shortfall returns before
                // this, skipping the redraw and leaving OpenConfimCar set.
                GlobalData.Cars[CurentBuyCar] = 2;

                // Выбран ли первый тип машин
                if (CurentBuyCar < 3)
                    GlobalData.currentPlayer[0] = Cars[CurentBuyCar].GetComponent<Image>().sprite;
                // Выбран ли второй тип машин
                else if (CurentBuyCar > 2 && CurentBuyCar < 6)
                    GlobalData.currentPlayer[1] = Cars[CurentBuyCar].GetComponent<Image>().sprite;
                // Выбран ли третий тип машин
                else if (CurentBuyCar > 5 && CurentBuyCar < 9)
                    GlobalData.currentPlayer[2] = Cars[CurentBuyCar].GetComponent<Image>().sprite;
                // Выбран ли четвертый тип машин
                else if (CurentBuyCar > 8)
                    GlobalData.currentPlayer[3] = Cars[CurentBuyCar].GetComponent<Image>().sprite;

                // Saved under the prefix plus index, for example "SaveCars: 4"; the coin deduction
                // below is made in memory only.
                PlayerPrefs.SetInt("SaveCars: " + CurentBuyCar, GlobalData.Cars[CurentBuyCar]);
                GlobalData._coin -= PriceCar[CurentBuyCar];

                // On purchase, the other selected car of the same group of three drops to bought
                // and is saved, so each group keeps one selection.
                for(int x = 0; x < GlobalData.Cars.Length; x++)
                {
                    // Equal x / 3 means the same group; buying car 4 (group 1) turns a selected
                    // car 3 or 5 back to 1 and saves it.
                    if(x != CurentBuyCar && x / 3 == CurentBuyCar / 3 && GlobalData.Cars[x] == 2)
                    {
                        GlobalData.Cars[x] = 1;
                        PlayerPrefs.SetInt("SaveCars: " + x, GlobalData.Cars[x]);
                    }
                }
                break;
            // Selecting an owned car costs nothing.
            case 1:
                // Выбор 
                GlobalData.Cars[CurentBuyCar] = 2;
                PlayerPrefs.SetInt("SaveCars: " + CurentBuyCar, GlobalData.Cars[CurentBuyCar]);

                // Выбран ли первый тип машин
                if (CurentBuyCar < 3)
                    GlobalData.currentPlayer[0] = Cars[CurentBuyCar].GetComponent<Image>().sprite;
                // Выбран ли второй тип машин
                else if (CurentBuyCar > 2 && CurentBuyCar < 6)
                    GlobalData.currentPlayer[1] = Cars[CurentBuyCar].GetComponent<Image>().sprite;
                // Выбран ли третий тип машин
                else if (CurentBuyCar > 5 && CurentBuyCar < 9)
                    GlobalData.currentPlayer[2] = Cars[CurentBuyCar].GetComponent<Image>().sprite;
                // Выбран ли четвертый тип машин
                else if (CurentBuyCar > 8)
                    GlobalData.currentPlayer[3] = Cars[CurentBuyCar].GetComponent<Image>().sprite;

                // Selecting an owned car demotes only the selected car in the same group, so each
                // group keeps one selection; the states it touches are saved.
                for (int x = 0; x < GlobalData.Cars.Length; x++)
                {
                   
                    // The range tests below are the same as x / 3 == CurentBuyCar / 3; a selected
                    // car in another group passes this check but stays at 2 and is not saved.
                    if (x != CurentBuyCar && GlobalData.Cars[x] == 2)
                    {
                        if (CurentBuyCar < 3)
                        {
                            if (x < 3) GlobalData.Cars[x] = 1;
                        }

                        else if (CurentBuyCar > 2 && CurentBuyCar < 6)
                        {
                            if (x > 2 && x < 6) GlobalData.Cars[x] = 1;
                        }
                        else if (CurentBuyCar > 5 && CurentBuyCar < 9)
                        {
                            if (x > 5 && x < 9) GlobalData.Cars[x] = 1;
                        }
                        else if (CurentBuyCar > 8)
                        {                 
                            if (x > 8) GlobalData.Cars[x] = 1;
                        }
                        if (GlobalData.Cars[x] == 1) PlayerPrefs.SetInt("SaveCars: " + x, GlobalData.Cars[x]);
                    }
                }
                break;
        }

        // Redraw from the new states: CarManager rewrites currentPlayer, then ManagerMainCar shows
        // it.
        CarManager();
        ManagerMainCar();
        // Clearing the flag makes further calls no-ops until the window is opened again.
        OpenConfimCar = false;
    }

    // Состояние машин в данный момент
    void CarManager()
    {
        // Cars needs at least GlobalData.Cars.Length entries; each car's look follows its state,
        // and states other than 0, 1 and 2 leave it as is.
        for(int i = 0; i < GlobalData.Cars.Length; i++)
        {
            switch(GlobalData.Cars[i])
            {
                case 0:
                    // Отображение ценника
                    Cars[i].transform.Find("lock").gameObject.SetActive(true);
                    Cars[i].transform.Find("price").GetComponent<Image>().sprite = TitlePriceCar[0];
                    // The price follows a run of spaces, for example "      300".
                    Cars[i].transform.Find("price").GetChild(0).GetComponent<Text>().text = "      " + PriceCar[i];
                    break;
                case 1:
                    // Отображение состояния покупки 
                    Cars[i].transform.Find("lock").gameObject.SetActive(false);
                    Cars[i].transform.Find("price").GetComponent<Image>().sprite = TitlePriceCar[1];
                    Cars[i].transform.Find("price").GetChild(0).GetComponent<Text>().text = "Purchased";
                    break;
                case 2:
                    // Отображение состояния выбора
                    Cars[i].transform.Find("lock").gameObject.SetActive(false);
                    Cars[i].transform.Find("price").GetComponent<Image>().sprite = TitlePriceCar[2];
                    Cars[i].transform.Find("price").GetChild(0).GetComponent<Text>().text = string.Empty;
                    // Every selected car moves the selector, so it ends on the highest selected
                    // index.
                    Selector.position = Cars[i].transform.position;
                    // Выбран ли первый тип машин
                    if (i < 3)
                        GlobalData.currentPlayer[0] = Cars[i].GetComponent<Image>().sprite;
                    // Выбран ли второй тип машин
                    else if (i > 2 && i < 6)
                        GlobalData.currentPlayer[1] = Cars[i].GetComponent<Image>().sprite;
                    // Выбран ли третий тип машин
                    else if (i > 5 && i < 9)
                        GlobalData.currentPlayer[2] = Cars[i].GetComponent<Image>().sprite;
                    // Выбран ли четвертый тип машин
                    else if (i > 8)
                        GlobalData.currentPlayer[3] = Cars[i].GetComponent<Image>().sprite;
                    break;
            }
        }
    }

    /// <summary>
    /// Grants the bonus chosen in OpenConfimBuyBonus; coins were checked there and are not checked
    /// again here.
    /// </summary>
    public void BuyBonus()
    {
        // OpenConfimBonus is not cleared afterwards, so this stays callable until OpenConfimBuyCar
        // resets it.
        if (!OpenConfimBonus) return;

        switch (CurentBuyBonus)
        {
            case 0:
                // Start health can be bought repeatedly: each purchase adds one and is saved under
                // StartHealth.
                GlobalData.StartHealth++;
                PlayerPrefs.SetInt("StartHealth", GlobalData.StartHealth);
                GlobalData._coin -= 500;
                break;
            case 1:
                // Bonuses 1 to 3 are one-time flags kept only in GlobalData, not PlayerPrefs; one
                // already owned is not charged again.
                if(!GlobalData.Bonus[1])
                {
                    GlobalData.Bonus[1] = true;
                    GlobalData._coin -= 1500;
                }
                break;
            case 2:
                if (!GlobalData.Bonus[2])
                {
                    GlobalData.Bonus[2] = true;
                    GlobalData._coin -= 1750;
                }
                break;
            case 3:
                if (!GlobalData.Bonus[3])
                {
                    GlobalData.Bonus[3] = true;
                    GlobalData._coin -= 2000;
                }
                break;
        }
        BonusManager();
    }

    // Открыть окно подтверждения покупки бонуса
    public void OpenConfimBuyBonus(int _number)
    {
        // Index 0 can always be bought again; an owned bonus 1 to 3 opens nothing.
        if (GlobalData.Bonus[_number] && _number != 0) return;
        // Unlike the car path, coins are checked against PriceBonus before the window opens.
        if (GlobalData._coin < PriceBonus[_number]) return;

        OpenConfimCar = false;
        OpenConfimBonus = true;
        CurentBuyBonus = _number;

        ConfimWindow.SetActive(true);
        switch (_number)
        {
            case 0:
                ConfimWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "Buy Start Life for " + PriceBonus[CurentBuyBonus] + " cristals ?";
                break;
            case 1:             
                ConfimWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "Buy Doble Diamond for " + PriceBonus[CurentBuyBonus] + " cristals ?";
                break;
            case 2:
                ConfimWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "Buy No Enemy Bonus for " + PriceBonus[CurentBuyBonus] + " cristals ?";
                break;
            case 3:
                ConfimWindow.transform.GetChild(0).GetChild(0).GetComponent<Text>().text =
                    "Buy Infinite Boost for " + PriceBonus[CurentBuyBonus] + " cristals ?";
                break;
        }
    }

    // Состояние бонусов в данный момент
    void BonusManager()
    {
        // Index 0 is skipped because start health has no owned state; an owned bonus shows the
        // selected tag with its price child hidden, any other shows the locked tag with the price.
        for (int i = 0; i < GlobalData.Bonus.Length; i++)
        {
            if (i != 0)
            {
                if (GlobalData.Bonus[i])
                {
                    TitlePriceBonus[i].sprite = TitlePriceCar[2];
                    TitlePriceBonus[i].transform.GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    TitlePriceBonus[i].sprite = TitlePriceCar[0];
                    TitlePriceBonus[i].transform.GetChild(0).gameObject.SetActive(true);
                }
            }
        }
    }
}
