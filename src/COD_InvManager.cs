/// <summary>
/// Runs a persistent inventory drawer that exists only in levels 1 to 3. Its panel slides sideways
/// between two snap positions through TabDown and TabUp, and its column of tiles scrolls vertically
/// with an inertial fling; both are driven each frame by the drag fields of COD_GameManager. Items
/// take the first free slot of tileArray, and removing one shifts later tiles down and appends a
/// fresh empty tile, which keeps filled slots packed toward index 0. A first selection is held; a
/// second selection on the same tile uses it, and on another tile it tries a combination. Contents
/// persist in PlayerPrefs as names under keys item0, item1 and so on, plus per-item use counts.
/// </summary>
[System.Serializable]
public class COD_InvManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform ifc;
    public UnityEngine.Transform tiles;
    public UnityEngine.GameObject tilePrefab;
    /// <summary>
    /// Slot tiles, one per inventory place. Slot i rests at local y 2.4 * i under tiles, and Start
    /// fills any empty entry with a new tile.
    /// </summary>
    public UnityEngine.Transform[] tileArray;
    public COD_ItemDatabase itemDB;
    private COD_GameManager gM;
    private COD_TextManager tM;
    private bool tabDown;
    private bool snapping;
    /// <summary>
    /// Local x of ifc, clamped between -width/2 - 2.3 and -width/2.
    /// </summary>
    private float offset;
    /// <summary>
    /// Screen width in drawer units, with the height fixed at 10 units; a 16:9 screen gives 17.78.
    /// </summary>
    private float width;
    public bool down;
    /// <summary>
    /// Sum of |nDM.y| while pressed; Up returns it and flings only when it is above 5.
    /// </summary>
    private float totalDelta;
    private bool slowDown;
    /// <summary>
    /// Braking rate of the fling. It starts at twice the release speed and itself decays each
    /// frame.
    /// </summary>
    private float slowFactor;
    private UnityEngine.Vector2 velocity;

    /// <summary>
    /// Number of occupied slots; the column scrolls only when this exceeds 4.
    /// </summary>
    private int itemCount;
    /// <summary>
    /// Vertical scroll, kept between -(itemCount - 4) * 2.4 and 0 and added to the base y of -3.6;
    /// with 6 items the range is -4.8 to 0.
    /// </summary>
    private float yOffset;

    public UnityEngine.Vector2 tPos;

    /// <summary>
    /// While this is false, SaveItems writes nothing, so saved keys are not rewritten until
    /// LoadInventory has read them all.
    /// </summary>
    private bool loaded;

    /// <summary>
    /// Tile chosen by a first selection, waiting for a second one.
    /// </summary>
    private COD_InvTile currentItem;

    public COD_InvManager()
    {
    }

    /// <summary>
    /// Kept across scene loads; OnLevelWasLoaded then decides whether it stays.
    /// </summary>
    public virtual void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    public virtual void OnLevelWasLoaded(int level)
    {
        // In levels 1 to 3 the drawer is reactivated, its tiles run Start again through
        // BroadcastMessage, and the new scene's subtitle manager is looked up; any other level
        // destroys the drawer.
        if (level > 0 && level < 4)
        {
            gameObject.SetActive(true);
            tiles.BroadcastMessage("Start", UnityEngine.SendMessageOptions.DontRequireReceiver);
            tM = (COD_TextManager)UnityEngine.GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
        }
        else
            UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Start()
    {
        // Requires objects named GameManager and Subtitles to exist in the scene.
        gM = (COD_GameManager)UnityEngine.GameObject.Find("GameManager").GetComponent(typeof(COD_GameManager));
        tM = (COD_TextManager)UnityEngine.GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));

        float sW = UnityEngine.Screen.width;
        float sH = UnityEngine.Screen.height;
        float aRat = sW / sH;
        // Example: 1920x1080 gives a width of 17.78 and a starting offset of -8.89 - 2.3 = -11.19,
        // the outer snap position.
        width = 10 * aRat;
        offset = (-width / 2) - 2.3f;
        ifc.localPosition = new UnityEngine.Vector3(offset, ifc.localPosition.y, ifc.localPosition.z);

        // Each empty slot gets a new tile placed at its slot height and wired to this manager, its
        // index, both managers and the shared width.
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
        {
            if (tileArray[i] == null)
            {
                UnityEngine.GameObject itTile = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(tilePrefab, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
                itTile.transform.parent = tiles;
                itTile.transform.localPosition = new UnityEngine.Vector3(0, 0 + (2.4f * i), 0);
                COD_InvTile invTile = (COD_InvTile)itTile.GetComponent(typeof(COD_InvTile));
                invTile.manager = this;
                invTile.index = i;
                invTile.gM = gM;
                invTile.tM = tM;
                invTile.width = width;
                tileArray[i] = itTile.transform;
            }
        }

        // A new game skips loading and allows saving at once; otherwise saving waits for
        // LoadInventory.
        if (!COD_GameManager.newGame)
        {
            loaded = false;
            LoadInventory();
        }
        else
            loaded = true;
    }

    public virtual void Update()
    {
        if (down)
        {
            totalDelta += UnityEngine.Mathf.Abs(gM.nDM.y);

            // Converts the touch from pixels to drawer units, using Screen.width/width pixels per
            // unit across and Screen.height/10 per unit up. At 1920 wide with a width of 17.78
            // that is 108 pixels per unit, so a finger more than about 238 pixels from the left
            // edge ends the press.
            tPos = new UnityEngine.Vector2(gM.cM.x / (UnityEngine.Screen.width / width), gM.cM.y / (UnityEngine.Screen.height / 10));

            if (tPos.x > 2.2f)
                Up();
        }

        if (itemCount > 4)
        {
            if (down)
            {
                // Only clearly vertical drags scroll, where |nDM.y| exceeds twice |nDM.x|; for
                // example, (1, 3) scrolls and (2, 3) does not.
                if (UnityEngine.Mathf.Abs(gM.nDM.y) > (2 * UnityEngine.Mathf.Abs(gM.nDM.x)))
                {
                    // Moves 0.1 units per percent of screen height dragged, clamped to the yOffset
                    // range.
                    yOffset -= gM.nDM.y * 0.1f;
                    yOffset = UnityEngine.Mathf.Clamp(yOffset, 0 - ((itemCount - 4) * 2.4f), 0);
                    tiles.localPosition = new UnityEngine.Vector3(tiles.localPosition.x, -3.6f + yOffset, tiles.localPosition.z);
                }
            }
            else
            {
                if (slowDown)
                {
                    // Fling: velocity.y drops by slowFactor per second, while slowFactor loses its
                    // own value times deltaTime each frame, so the braking weakens over time.
                    velocity.y = UnityEngine.Mathf.MoveTowards(velocity.y, 0, slowFactor * UnityEngine.Time.deltaTime);
                    yOffset -= velocity.y * 0.1f;
                    yOffset = UnityEngine.Mathf.Clamp(yOffset, 0 - ((itemCount - 4) * 2.4f), 0);
                    tiles.localPosition = new UnityEngine.Vector3(tiles.localPosition.x, -3.6f + yOffset, tiles.localPosition.z);
                    slowFactor -= slowFactor * UnityEngine.Time.deltaTime;
                    slowFactor = UnityEngine.Mathf.Clamp(slowFactor, 0, float.PositiveInfinity);

                    // The fling ends when the speed or the braking reaches zero, or when the
                    // scroll hits either limit.
                    if (velocity.y == 0 || slowFactor == 0 || yOffset == 0 || yOffset == 0 - ((itemCount - 4) * 2.4f))
                    {
                        slowDown = false;
                        slowFactor = 0;
                        velocity = new UnityEngine.Vector2(0, 0);
                    }
                }
            }
        }

        if (tabDown)
        {
            // nDM.x is a percent of screen width, and width/100 converts it to drawer units.
            // Dragging the finger right by 10 percent at a width of 17.78 gives an nDM.x of -10
            // and raises offset by 1.78, so the panel follows the finger.
            offset -= gM.nDM.x * (width / 100);
            offset = UnityEngine.Mathf.Clamp(offset, (-width / 2) - 2.3f, -width / 2);
            ifc.localPosition = new UnityEngine.Vector3(offset, ifc.localPosition.y, ifc.localPosition.z);
        }

        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
        {
            UnityEngine.Transform tile = tileArray[i];

            if (tile != null)
            {
                // Tiles ease toward their slot height at 5 units per second, which animates the
                // shift after DeleteItem renumbers them.
                if (tile.transform.localPosition.y != 2.4f * i)
                    tile.transform.localPosition = new UnityEngine.Vector3(tile.transform.localPosition.x, UnityEngine.Mathf.MoveTowards(tile.transform.localPosition.y, 2.4f * i, 5 * UnityEngine.Time.deltaTime), tile.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Returns true only when the item becomes the new selection. Selecting the held tile again
    /// calls Use; selecting another tile attempts a combination and deselects the first, but the
    /// second tile is not deselected here.
    /// </summary>
    public virtual bool SelectItem(COD_InvTile item)
    {
        if (currentItem != null)
        {
            if (item == currentItem)
            {
                item.Use();
                currentItem = null;

                return false;
            }
            else
            {
                CheckCombination(currentItem, item);

                currentItem.Deselect();
                currentItem = null;

                return false;
            }
        }
        else
        {
            currentItem = item;

            return true;
        }
    }

    public virtual void CheckCombination(COD_InvTile item1, COD_InvTile item2)
    {
        bool combine = false;
        UnityEngine.GameObject combineObject = null;

        // The match is one-way: item2's name is looked up only in item1's combinations, and the
        // product comes from the same index in item1.products.
        for (int i = 0; i < item1.combinations.length; i++)
        {
            string combo = (string)item1.combinations[i];

            if (combo == item2.itemName)
            {
                combine = true;
                combineObject = (UnityEngine.GameObject)item1.products[i];

                break;
            }
        }

        if (combine && combineObject != null)
        {
            // When both items have more than one use, RemoveItem only decrements them and frees no
            // slot, so the product needs a slot that is already free. Otherwise at least one tile
            // is deleted before AddItem runs.
            if (item1.uses > 1 && item2.uses > 1 && !CheckItem())
                return;

            COD_Item newItem = (COD_Item)((UnityEngine.GameObject)UnityEngine.Object.Instantiate(combineObject, new UnityEngine.Vector3(0, 0, -200), UnityEngine.Quaternion.identity)).GetComponent(typeof(COD_Item));

            // item2.index is read after item1's removal; DeleteItem renumbers shifted tiles, so it
            // still names item2's current slot.
            RemoveItem(item1.index);
            RemoveItem(item2.index);

            COD_InvTile invTile = AddItem(newItem);
            invTile.PlaySound();
        }
        else
            tM.ChangeText("I can't combine these.", 3);
    }

    /// <summary>
    /// Coroutine run after a deletion. It pulls yOffset up at 10 units per second to the new lower
    /// limit, or to 0 when fewer than 4 items remain; for example, dropping from 6 to 5 items moves
    /// an offset of -4.8 to -2.4.
    /// </summary>
    public virtual System.Collections.IEnumerator CheckOffset()
    {
        if (itemCount < 4)
        {
            while (yOffset < 0)
            {
                yOffset = UnityEngine.Mathf.MoveTowards(yOffset, 0, 10 * UnityEngine.Time.deltaTime);
                tiles.localPosition = new UnityEngine.Vector3(tiles.localPosition.x, -3.6f + yOffset, tiles.localPosition.z);

                yield return null;
            }
        }
        else
        {
            while (yOffset < 0 - ((itemCount - 4) * 2.4f))
            {
                yOffset = UnityEngine.Mathf.MoveTowards(yOffset, 0 - ((itemCount - 4) * 2.4f), 10 * UnityEngine.Time.deltaTime);
                tiles.localPosition = new UnityEngine.Vector3(tiles.localPosition.x, -3.6f + yOffset, tiles.localPosition.z);

                yield return null;
            }
        }
    }

    public virtual void TabDown()
    {
        // Ignored while Snap is running, so a new drag cannot fight the snap movement.
        if (!snapping)
            tabDown = true;
    }

    public virtual void TabUp()
    {
        tabDown = false;

        // offset + width/2 runs from -2.3 to 0. Below -1.5 the panel snaps to the -2.3 end,
        // otherwise to the 0 end; for example, -1.0 snaps to 0.
        if (offset + (width / 2) < -1.5f)
            StartCoroutine_Auto(Snap((-width / 2) - 2.3f));
        else
            StartCoroutine_Auto(Snap(-width / 2));
    }

    /// <summary>
    /// A new press stops any running fling and restarts the delta count.
    /// </summary>
    public virtual void Down()
    {
        totalDelta = 0;
        down = true;

        slowDown = false;
        velocity = new UnityEngine.Vector2(0, 0);
    }

    /// <summary>
    /// Returns the vertical drag total to the caller. A fling starts only after more than 5 percent
    /// of vertical drag and a mainly vertical release velocity, with slowFactor set to twice its
    /// speed; an nDragVel.y of 3 gives a braking rate of 6 per second.
    /// </summary>
    public virtual float Up()
    {
        float stored = totalDelta;
        totalDelta = 0;
        down = false;

        if (stored > 5)
        {
            if (!(UnityEngine.Mathf.Abs(gM.nDragVel.y) <= 2 * UnityEngine.Mathf.Abs(gM.nDragVel.x)))
            {
                velocity = gM.nDragVel;
                slowFactor = UnityEngine.Mathf.Abs(velocity.y) * 2;
                slowDown = true;
            }
        }

        return stored;
    }

    /// <summary>
    /// Returns true when any slot holds no item; otherwise it shows the inventory-full subtitle and
    /// returns false. Every slot must hold a tile.
    /// </summary>
    public virtual bool CheckItem()
    {
        bool hasFreeSlot = false;

        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
        {
            COD_InvTile invTile = (COD_InvTile)tileArray[i].GetComponent(typeof(COD_InvTile));

            if (!invTile.itemSet)
            {
                hasFreeSlot = true;

                break;
            }
        }

        if (hasFreeSlot)
            return true;
        else
        {
            tM.ChangeText("My inventory is full. I can't take this now.", 3);

            return false;
        }
    }

    /// <summary>
    /// Puts the item in the first free slot, counts and saves it, and returns that tile, or null
    /// when every slot is full.
    /// </summary>
    public virtual COD_InvTile AddItem(COD_Item newItem)
    {
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
        {
            COD_InvTile invTile = (COD_InvTile)tileArray[i].GetComponent(typeof(COD_InvTile));

            if (invTile.itemSet)
                continue;

            invTile.Setup(newItem);
            itemCount++;

            SaveItems();

            return invTile;
        }

        return null;
    }

    /// <summary>
    /// Coroutine moving offset at 10 units per second. MoveTowards lands exactly on the target,
    /// which ends the loop, and snapping blocks TabDown in the meantime.
    /// </summary>
    public virtual System.Collections.IEnumerator Snap(float target)
    {
        snapping = true;

        while (offset != target)
        {
            offset = UnityEngine.Mathf.MoveTowards(offset, target, 10 * UnityEngine.Time.deltaTime);
            ifc.localPosition = new UnityEngine.Vector3(offset, ifc.localPosition.y, ifc.localPosition.z);

            yield return null;
        }

        ifc.localPosition = new UnityEngine.Vector3(offset, ifc.localPosition.y, ifc.localPosition.z);

        snapping = false;
    }

    /// <summary>
    /// Uses one charge of the tile at ind. For example, 3 uses become 2 and are saved under the
    /// item name plus _Uses, while 1 use becomes 0, clears that key and deletes the tile.
    /// </summary>
    public virtual void RemoveItem(int ind)
    {
        COD_InvTile item = (COD_InvTile)tileArray[ind].GetComponent(typeof(COD_InvTile));
        item.uses = item.uses - 1;

        if (item.uses != 0)
        {
            UnityEngine.PlayerPrefs.SetInt(item.itemName + "_Uses", item.uses);
            UnityEngine.PlayerPrefs.Save();
        }
        else
        {
            if (UnityEngine.PlayerPrefs.HasKey(item.itemName + "_Uses"))
            {
                UnityEngine.PlayerPrefs.DeleteKey(item.itemName + "_Uses");
                UnityEngine.PlayerPrefs.Save();
            }

            DeleteItem(ind);
        }
    }

    /// <summary>
    /// Sends Remove to the tile, shifts every later entry down one slot and renumbers it, then
    /// fills the freed last slot with a new empty tile. That tile is placed 2.4 above the tile
    /// below it, at that tile's current position, so it slides down into place.
    /// </summary>
    public virtual void DeleteItem(int ind)
    {
        tileArray[ind].SendMessage("Remove");
        tileArray[ind] = null;
        itemCount--;

        // The shift reads every later slot, so those entries must be non-null.
        for (int i = ind + 1; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
        {
            tileArray[i - 1] = tileArray[i];
            COD_InvTile movedTile = (COD_InvTile)tileArray[i - 1].GetComponent(typeof(COD_InvTile));
            movedTile.index = i - 1;
        }

        tileArray[UnityScript.Lang.Extensions.get_length(tileArray) - 1] = null;

        UnityEngine.GameObject itTile = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(tilePrefab, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
        itTile.transform.parent = tiles;
        itTile.transform.localPosition = new UnityEngine.Vector3(0, 0 + (tileArray[UnityScript.Lang.Extensions.get_length(tileArray) - 2].localPosition.y + 2.4f), 0);
        COD_InvTile invTile = (COD_InvTile)itTile.GetComponent(typeof(COD_InvTile));
        invTile.manager = this;
        invTile.index = UnityScript.Lang.Extensions.get_length(tileArray) - 1;
        invTile.gM = gM;
        invTile.tM = tM;
        invTile.width = width;
        tileArray[UnityScript.Lang.Extensions.get_length(tileArray) - 1] = itTile.transform;

        // Ends by correcting the scroll for the smaller item count and saving the new order.
        StartCoroutine_Auto(CheckOffset());
        SaveItems();
    }

    public virtual void SaveItems()
    {
        // Writes each filled slot's name under item plus its index and deletes the keys of empty
        // slots, so a removed item's old key is not loaded again.
        if (loaded)
        {
            for (int i = 0; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
            {
                string key = "item" + i.ToString();
                COD_InvTile invTile = (COD_InvTile)tileArray[i].GetComponent(typeof(COD_InvTile));

                if (invTile.itemSet)
                    UnityEngine.PlayerPrefs.SetString(key, invTile.itemName);
                else
                    if (UnityEngine.PlayerPrefs.HasKey(key))
                        UnityEngine.PlayerPrefs.DeleteKey(key);
            }

            UnityEngine.PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Passes each saved name to the item database, then sets loaded and rewrites all keys from the
    /// current slots.
    /// </summary>
    public virtual void LoadInventory()
    {
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(tileArray); i++)
        {
            string key = "item" + i.ToString();

            if (UnityEngine.PlayerPrefs.HasKey(key))
            {
                string itemName = UnityEngine.PlayerPrefs.GetString(key);
                itemDB.LoadItem(itemName);
            }
        }

        loaded = true;
        SaveItems();
    }

    /// <summary>
    /// Hide moves the drawer to world x -60, and Show moves it back to 0, leaving y and z
    /// unchanged.
    /// </summary>
    public virtual void Hide()
    {
        transform.position = new UnityEngine.Vector3(-60, transform.position.y, transform.position.z);
    }

    public virtual void Show()
    {
        transform.position = new UnityEngine.Vector3(0, transform.position.y, transform.position.z);
    }

    public virtual void Main()
    {
    }
}
