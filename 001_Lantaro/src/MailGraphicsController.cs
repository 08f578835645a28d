/*
 * Shows the mail pile as layered images whose number follows the size of the documents inventory.
 * Once the game is loaded, either at OnStart if the service pulse has already finished or in
 * OnGameLoaded, it checks the underpaper array. It then subscribes OnInventoryChanged to the
 * inventory and runs it once to match the current count. OnDestroy removes the subscription.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class MailGraphicsController : ManagedBehaviour
{
    [SerializeField] private Image _topLevelItem;

    [SerializeField] private Image[] _underpapers;

    /// <summary>
    /// The case for 5 to 6 items indexes _underpapers[0] and [1] directly, so at least this many
    /// entries are needed.
    /// </summary>
    public const int MinUnderpapersCount = 2;

    protected override void OnReset()
    {
        // Collects every Image in the children, including one on this object itself, as the
        // underpapers.
        _underpapers = GetComponentsInChildren<Image>();
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (ServiceManager.Instance.FinishedPulse)
            OnGameLoadedInternal();
    }

    private void OnGameLoadedInternal()
    {
        GameInventory mailInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory", false);

        if (_underpapers.IsNullOrEmpty() || _underpapers.Length < MinUnderpapersCount)
        {
            Log.Error("Mail", "Require more than 2 mail items to dynamically increase the amount of shown mail", this);
            return;
        }

        mailInventory.Register(OnInventoryChanged);
        OnInventoryChanged();
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        OnGameLoadedInternal();
    }

    private void OnDestroy()
    {
        GameInventory mailInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory", false);
        // The ?. skips unsubscribing when the lookup gives null.
        mailInventory?.Unregister(OnInventoryChanged);
    }

    private void OnInventoryChanged()
    {
        GameInventory mailInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory", false);

        int itemCount = mailInventory.Items.Count;

        if (itemCount != 0)
            _topLevelItem.enabled = true;
        else
            _topLevelItem.enabled = false;

        // Item counts map to layers: 0 hides everything, 1 to 2 shows only the top item, 3 to 4
        // adds the first underpaper, 5 to 6 the first two, and 7 or more every underpaper.
        if (itemCount > 6)
        {
            foreach (var underpaper in _underpapers)
                underpaper.enabled = true;
        }
        else if (itemCount > 4)
        {
            _underpapers[0].enabled = true;
            _underpapers[1].enabled = true;

            for (int i = 2; i < _underpapers.Length; i++)
            {
                Image underpaper = _underpapers[i];
                underpaper.enabled = false;
            }
        }
        else if (itemCount > 2)
        {
            _underpapers[0].enabled = true;

            for (int i = 1; i < _underpapers.Length; i++)
            {
                Image underpaper = _underpapers[i];
                underpaper.enabled = false;
            }
        }
        else
        {
            foreach (var underpaper in _underpapers)
                underpaper.enabled = false;
        }
    }
}
