/*
 * Defines a collectible asset with an icon, a large image and a description. It also provides a
 * static registry that loads every such asset from the Resources folder "Collectible". Collected
 * collectibles are stored by asset name in the session data, each name at most once. A name added
 * for the first time is also put on the new list and raises a notification.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New CollectibleItem", menuName = "CollectibleItem", order = 51)]
public class CollectibleItem : ScriptableObject 
{
    public Sprite icon;
    public Sprite bigImage;
    public string desc;
}

public static class CollectibleManager 
{
    public const string RESOURCE_PATH = "Collectible";

    public static CollectibleItem[] items;

    public static void Init()
    {
        // This loads every CollectibleItem under Resources/Collectible, and must run before items
        // is read.
        items = Resources.LoadAll<CollectibleItem>(RESOURCE_PATH);
    }

    public static void AddCollectible(string name)
    {
        // The Contains check keeps names unique, so picking up the same item again does nothing.
        if (!AsftuStatic.CurrentSessionData.collectedCollectibleList.Contains(name))
        {
            AsftuStatic.CurrentSessionData.collectedCollectibleList.Add(name);
            AsftuStatic.CurrentSessionData.newCollectibleList.Add(name);
            NotificationManager.Instance.AddNotification(name, null);
        }
    }

    public static void AddCollectible(CollectibleItem item)
    {
        if (item != null)
        {
            // The asset name is the key, so both overloads record the same entry; a null item is
            // ignored.
            AddCollectible(item.name);
        }
    }
}
