using System;
using UnityEngine.UI;
using UnityEngine;
using PoliceSniper;

public class ShopManager : MonoBehaviour
{
    private void Start()
    {
        LoadPrefs();
        RefreshGallery();
    }
    
    [Serializable]
    public struct UpgradeBars
    {
        public string name; // Название улучшения              
        public int curLvl; // Текущий уровень улучшения              
        public int minLvl; // Минимальный уровень улучшения, при котором можно улучшить что то
        public UpgradeSlot slot; // Слот улучшения              
        public int[] upgradePrices; // Цена для улучшения

        public int GetPrice() // Возвращает цену для предложения что купить
        {
            // Offers the price of the next level while the price array has one: with 10 prices,
            // levels 10 and above show 0.
            if(curLvl<upgradePrices.Length) // Проверка, можем мы еще улучшить уровень
                   return upgradePrices[curLvl];
            return 0;
        }
    }

    [Serializable]
    public struct Consumable
    {
        public string name;
        public int price;
        public int count;
        public ConsumableSlot slot;
    }

    [SerializeField]public ShopManager.UpgradeBars[] upgradeBars;  // Бар улучшения              

    [SerializeField]private ShopManager.Consumable[] consumables;        // Патроны, нитро и т.д. Все РАСХОДНЫЕ материалы

    [SerializeField]public ShopManager.Item[] items;              // Предметы, скины       

    [SerializeField]private int currentViewedItem;       // Текущий предмет который мы смотрим
    [SerializeField]private int currentSelectedItem;     // Текущий предмет, который мы выбрали и используем             
    [SerializeField]private ItemCameraController itemCameraController; // Камера предмета, которую мы подключаем               
    [SerializeField]private int maximumUpgradeLvl = 10; // Максимальный уровень улучшения              
    [SerializeField]private Text itemName;              // Название предмета              
    [SerializeField]private Text itemPrice;             // Цена предмета             
    [SerializeField]private GameObject buyButton;       // Кнопка покупки предмета              
    [SerializeField]private GameObject closeButton;     // Кнопка закрытия окна покупки предметов             
    [SerializeField]private int maxItems = 6;           // Общее кол-во доступных предметов

    void LoadPrefs()
    {
        int barsCount = upgradeBars.Length;

        for (int i = 0; i < items.Length; i++)
        {
            // Item 0 defaults to bought so the player always owns a starting weapon.
            if (i != 0)
            {
                items[i].isBought = PlayerPrefs.GetInt("ItemBuyed" + i, 0) > 0 ? true : false;
            }
            else
            {
                items[0].isBought = PlayerPrefs.GetInt("ItemBuyed" + 0, 1) > 0 ? true : false;
            }


            // Runs once per item; the result is the same, only repeated.
            for (int j = 0; j < barsCount; j++)
            {
                upgradeBars[j].curLvl = PlayerPrefs.GetInt("Upgrade" + j, 0);
            }
        }
    
        for (int j = 0; j < consumables.Length; j++)
        {
            consumables[j].count = PlayerPrefs.GetInt("consumables" + j, 0);
        }


        currentSelectedItem = PlayerPrefs.GetInt("selectedItem", 0);
        RefreshGallery();
    }

    public void UpgradeLevelUp(int id) // Метод для улучшения параметра
    {
        int curLvl = upgradeBars[id].curLvl; // Получаем наш текущий уровень           

        // Uses maximumUpgradeLvl, not the price array length, so the array needs at least
        // maximumUpgradeLvl entries.
        if (curLvl >= maximumUpgradeLvl)                       // Если мы достигли макс. уровня, то не покупаем улучшение
        {
            return;
        }

        int price = upgradeBars[id].upgradePrices[curLvl];      // Рассчитываем цену улучшения

        if (GameManager.instance.CheckMoney(price))
        {
            GameManager.instance.SpentMoney(price);
            upgradeBars[id].curLvl += 1;
            PlayerPrefs.SetInt("Upgrade" + id, upgradeBars[id].curLvl);
            RefreshGallery();

            // Flurry event when upgrading efficiency
            LANRIDORFlurry.Instance.pSetEventStr("Upgrade" + upgradeBars[id].name);

            GBNHZshow.Instance.Show("upgrade");
        }
    }

    ///<summary>
    ///Метод для покупки предмета.
    ///</summary>
    public void BuyItem()
    {
        // No already-bought or unlocked check here; ActivateCorrectButton hides the buy button to
        // prevent rebuying.
        if (GameManager.instance.CheckMoney(items[currentViewedItem].price))
        {
            GameManager.instance.SpentMoney(items[currentViewedItem].price);
            PlayerPrefs.SetInt("ItemBuyed" + currentViewedItem, 1);
            items[currentViewedItem].isBought = true;
            SelectItem();
            RefreshGallery();

            // Flurry event when buying something in shop

            if (currentViewedItem != 1)
            {
                LANRIDORFlurry.Instance.pSetEventStr("Buy Item" + items[currentViewedItem].name);

            }

            //Show interstital after buying stuffs from shop
            GBNHZshow.Instance.Show("buyitem");
        }
    }
    
    public void BuyConsumable(int id)
    {
        if (GameManager.instance.CheckMoney(consumables[id].price))
        {
            GameManager.instance.SpentMoney(consumables[id].price);
            consumables[id].count += 1;
            // Count is saved immediately so consumables persist like money.
            PlayerPrefs.SetInt("consumables" + id, consumables[id].count);

            //Flurry when buying SmartBullet

            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "SmartBullet");

            RefreshGallery();

            // Show Missiontrigger interstital video when buying SMart bullet or Seed bullet

            GBNHZshow.Instance.Show("missiontrigger1");
        }
    }
    ///<summary>
    ///Выбор предмета.
    ///</summary>
    public void SelectItem() 
    {
        currentSelectedItem = currentViewedItem;
        PlayerPrefs.SetInt("selectedItem", currentSelectedItem);
        RefreshGallery();
    }
    ///<summary>
    ///Смотрим следующий предмет.
    ///</summary>
    public void NextItem()
    {
        currentViewedItem++;
        // Wraps with maxItems, not items.Length; the two must agree.
        if (currentViewedItem > maxItems - 1)
        {
            currentViewedItem = 0;
        }
        // Browsing onto an owned item equips it straight away.
        if (items[currentViewedItem].isBought)
            SelectItem();
        RefreshGallery();
    }
    ///<summary>
    ///Смотрим предыдущий предмет.
    ///</summary>
    public void PreviousItem()
    {
        currentViewedItem--;
        if (currentViewedItem < 0)
        {
            currentViewedItem = maxItems - 1;
        }
        if (items[currentViewedItem].isBought)
            SelectItem();
        RefreshGallery();
    }

    ///<summary>
    ///Обновляем каждый раз, как просматриваем предмет.
    ///</summary>
    public void RefreshGallery()
    {
        itemName.text = items[currentViewedItem].name;
        itemPrice.text = items[currentViewedItem].price.ToString();
        itemCameraController.LookAtItem(currentViewedItem);

        ActivateCorrectButton();

        //Слоты улучшений               
        for (int i = 0; i < upgradeBars.Length; i++)
        {
            // Copy of the struct, but slot is a reference, so UI calls still reach the real slot.
            var c = upgradeBars[i];
            c.slot.SetSlot(c.curLvl, c.GetPrice(), c.name);
            if (c.curLvl >= maximumUpgradeLvl)                  // Если улучшили до максимума, то убираем последнюю переменную улучшения.
            {
                c.slot.upgradeButton.SetActive(false);
            }
            else
            {
                c.slot.upgradeButton.SetActive(true);
            }
        }

        //Слоты расходников
        for (int i = 0; i < consumables.Length; i++)
        {
            consumables[i].slot.SetInfo(consumables[i].count, consumables[i].price, consumables[i].name);
        }
    }
    
    void ActivateCorrectButton()
    {
        if (items[currentViewedItem].isBought)
        {
            buyButton.SetActive(false);
            closeButton.SetActive(false);
        }
        else
        {
            closeButton.SetActive(true);

            //Если номер следующего оружия больше 0 а покупка предыдущего включена, то включаем кнопку покупки

            if (currentViewedItem - 1 >= 0)
            {
                buyButton.SetActive(items[currentViewedItem - 1].isBought);
            }
        }
    }

    [Serializable]
    public struct Item
    {        
        public Texture Texture;
        // Текстура предмета              
        public string name;
        // Название предмета              
        public int price;
        // Цена предмета              
        public bool isBought;        // Купленно ли уже.
    }
}
