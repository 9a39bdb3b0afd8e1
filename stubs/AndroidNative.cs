// Stand-in for the Android native plug-in (Google Play billing and Google Play games).
// Answers arrive on a later frame, as from the device. Billing answers unpaid: a purchase fails and
// nothing is owned, unless a test's own call sets paid. Google Play signs in a local player; a
// leaderboard keeps the best score submitted to it, across launches, in a file of its own in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
    public readonly object data;
    public CEvent(object data) { this.data = data; }
}

public class EventDispatcher : MonoBehaviour
{
    readonly List<(string, Delegate)> listeners = new List<(string, Delegate)>();

    public void addEventListener(string eventName, EventHandlerFunction handler) { listeners.Add((eventName, handler)); }
    public void addEventListener(string eventName, DataEventHandlerFunction handler) { listeners.Add((eventName, handler)); }
    public void removeEventListener(string eventName, EventHandlerFunction handler) { listeners.Remove((eventName, handler)); }
    public void removeEventListener(string eventName, DataEventHandlerFunction handler) { listeners.Remove((eventName, handler)); }

    /// <summary>Calls the listeners of the event on a later frame.</summary>
    protected void dispatchLater(string eventName, object data = null, Action before = null)
    {
        Engine.Later(0, () =>
        {
            before?.Invoke();
            foreach ((string name, Delegate handler) in listeners.ToArray())
                if (name == eventName)
                {
                    if (handler is EventHandlerFunction plain) plain();
                    else ((DataEventHandlerFunction)handler)(new CEvent(data));
                }
        });
    }
}

public abstract class Singletone<T> : EventDispatcher where T : MonoBehaviour
{
    static T single;

    public static T instance
    {
        get
        {
            if (single == null) single = FindObjectOfType<T>();
            if (single == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                single = go.AddComponent<T>();
            }
            return single;
        }
    }
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class GoogleProductTemplate
{
    public string SKU;
    public string price;
}

public class BillingResult
{
    public readonly int response;
    public readonly string message;
    public readonly GooglePurchaseTemplate purchase;

    public BillingResult(int response, string message, string sku = null)
    {
        this.response = response;
        this.message = message;
        purchase = sku == null ? null : new GooglePurchaseTemplate { SKU = sku };
    }

    public bool isSuccess { get { return response == 0; } }
    public bool isFailure { get { return !isSuccess; } }
}

public class IOSStoreKitVerificationResponse
{
    public int status;
    public string originalJSON;
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    internal readonly List<string> owned = new List<string>();
    public bool IsProductPurchased(string sku) { return owned.Contains(sku); }
}

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager>
{
    const int OK = 0, USER_CANCELED = 1, ITEM_ALREADY_OWNED = 7, ITEM_NOT_OWNED = 8;

    /// <summary>The store's product list with prices, as its console holds it; the host declares it.</summary>
    public static readonly Dictionary<string, string> listing = new Dictionary<string, string>();

    /// <summary>Only a test sets this: purchases then go through as paid.</summary>
    public static bool paid;

    static AndroidInAppPurchaseManager() { Engine.Resetting += () => { listing.Clear(); paid = false; }; }

    readonly List<string> added = new List<string>();
    public readonly AndroidInventory inventory = new AndroidInventory();

    public void addProduct(string sku) { if (!added.Contains(sku)) added.Add(sku); }

    public void loadStore() { dispatchLater("on_billing_setup_finished", new BillingResult(OK, "Setup successful.")); }

    public void retrieveProducDetails()
    {
        dispatchLater("on_retrieve_produc_finished", new BillingResult(OK, "Products retrieved."), () =>
        {
            inventory.products.Clear();
            foreach (string sku in added.Where(listing.ContainsKey))
                inventory.products.Add(new GoogleProductTemplate { SKU = sku, price = listing[sku] });
        });
    }

    public void purchase(string sku)
    {
        BillingResult result = inventory.IsProductPurchased(sku) ? new BillingResult(ITEM_ALREADY_OWNED, "Item already owned.", sku)
            : paid ? new BillingResult(OK, "Purchase successful.", sku)
            : new BillingResult(USER_CANCELED, "No payment was made.");
        dispatchLater("on_product_purchased", result, () => { if (result.isSuccess) inventory.owned.Add(sku); });
    }

    public void consume(string sku)
    {
        BillingResult result = inventory.IsProductPurchased(sku) ? new BillingResult(OK, "Consumed.", sku)
            : new BillingResult(ITEM_NOT_OWNED, "Item not owned.", sku);
        dispatchLater("on_product_consumed", result, () => inventory.owned.Remove(sku));
    }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { GLOBAL }

public class GooglePlayerTemplate
{
    public string playerId;
}

public class GPScore
{
    public int score;
}

public class GPLeaderBoard
{
    public readonly string id, name;
    internal int? best;
    internal GPLeaderBoard(string id, string name) { this.id = id; this.name = name; }

    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        return best.HasValue ? new GPScore { score = best.Value } : null;
    }
}

public class GooglePlayConnection : Singletone<GooglePlayConnection>
{
    static GPConnectionState current = GPConnectionState.STATE_DISCONNECTED;
    public static GPConnectionState state { get { return current; } }

    static GooglePlayConnection() { Engine.Resetting += () => current = GPConnectionState.STATE_DISCONNECTED; }

    /// <summary>Signs in the local player, then the manager reports its leaderboards loaded.</summary>
    public void connect()
    {
        if (current != GPConnectionState.STATE_CONNECTED) current = GPConnectionState.STATE_CONNECTING;
        GooglePlayManager.instance.SignIn();
    }

    /// <summary>Keeps the sign-in as it is.</summary>
    public void authen() { }

    internal static void Connected() { current = GPConnectionState.STATE_CONNECTED; }
}

public class GooglePlayManager : Singletone<GooglePlayManager>
{
    static readonly List<GPLeaderBoard> boards = new List<GPLeaderBoard>();
    static GooglePlayManager() { Engine.Resetting += boards.Clear; }

    public GooglePlayerTemplate player;
    /// <summary>The boards and screens the player was shown, in order.</summary>
    public readonly List<string> shown = new List<string>();

    /// <summary>A leaderboard of the game, as the service's settings hold it; the host declares it.</summary>
    public static void DeclareLeaderBoard(string id, string name) { boards.Add(new GPLeaderBoard(id, name)); }

    /// <summary>The service's copy of the boards: one line a board, its id and best score.</summary>
    static string Saved { get { return Path.Combine(Application.persistentDataPath, "leaderboards.txt"); } }

    internal void SignIn()
    {
        dispatchLater("leaderboards_loeaded", null, () =>
        {
            if (File.Exists(Saved))
                foreach (string[] line in File.ReadAllLines(Saved).Select(l => l.Split(' ')))
                    if (GetLeaderBoard(line[0]) is GPLeaderBoard board) board.best = int.Parse(line[1]);
            player = new GooglePlayerTemplate { playerId = "local-" + Environment.UserName };
            GooglePlayConnection.Connected();
        });
    }

    public GPLeaderBoard GetLeaderBoard(string leaderboardId) { return boards.Find(b => b.id == leaderboardId); }

    public void submitScore(string leaderboardName, int score)
    {
        GPLeaderBoard board = boards.Find(b => b.name == leaderboardName);
        if (board == null || GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED || board.best >= score) return;
        board.best = score;
        File.WriteAllLines(Saved, boards.Where(b => b.best.HasValue).Select(b => b.id + " " + b.best));
    }

    public void showLeaderBoard(string leaderboardName) { shown.Add(leaderboardName); }
    public void showAchivmentsUI() { shown.Add("achievements"); }
}
