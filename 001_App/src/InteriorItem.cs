/*
 * Runs one placeable object in an isometric room grid: it loads and mirrors the object's texture,
 * converts between grid cells and local positions, and handles selection, dragging, snapping and
 * committing. A caller runs Initialize first, then sends clicks to ProcessClick to select and
 * presses to ProcessTouch to start a drag. Update moves a selected, pressed item with the mouse
 * and snaps it every frame until the button is released. FixPosition commits the position, and
 * CancelMove goes back to the saved one. Occupied cells are registered with the shared
 * RoomInitializer, and puttable types can ride on table types as transform children that keep a
 * grid offset from the parent.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InteriorItem : MonoBehaviour
{
    /// <summary>
    /// Optional marker; when assigned it shows the selection and turns green or red to show the
    /// placeable state.
    /// </summary>
    [SerializeField]
    private UISprite selectedMark;

    protected int itemId;
    /// <summary>
    /// Local units per grid step, used by the projection in FittingPosition and by the inverse
    /// mappings in the Fitting methods.
    /// </summary>
    static readonly float gridOffset = 32f;
    /// <summary>
    /// Upper bound on the floored x plus y grid sum that FittingHang allows.
    /// </summary>
    static readonly int hangInteriorSum = 7;
    bool _selected;

    public string Name
    {
        get
        {
            return this.name;
        }
    }

    Vector3 currentGridPosition = Vector3.zero;

    public Vector3 CurrentGridPosition
    {
        get
        {
            return this.currentGridPosition;
        }
    }

    public bool Selected
    {
        get
        {
            return _selected;
        }
    }

    public bool IsChair
    {
        get;
        private set;
    }

    public bool EditMode
    {
        get;
        set;
    }

    /// <summary>
    /// These checks compare the type string set by InitializeParams; while it is null, every
    /// equality and list check is false.
    /// </summary>
    public bool IsMat
    {
        get
        {
            return Type == "30305";
        }
    }

    public bool IsDoor
    {
        get
        {
            return Type == "30403";
        }
    }

    public bool IsHang
    {
        get
        {
            return HangTypeInterior.Contains(Type);
        }
    }

    public bool IsWallHang
    {
        get
        {
            return WallTypeInterior.Contains(Type);
        }
    }

    public bool IsFloor
    {
        get
        {
            return FloorTypeInterior.Contains(Type);
        }
    }

    /// <summary>
    /// A type may sit in several lists; "30201" is both floor and table, so it snaps as floor and
    /// can also carry puttable items.
    /// </summary>
    protected static readonly List<string> FloorTypeInterior = new List<string>()
    {
        "30202",
        "30502",
        "30302",
        "30201",
        "30304",
        "30303",
        "30501",
        "30305",
        "30301",
    };

    protected static readonly List<string> WallTypeInterior = new List<string>()
    {
        "30401",
        "30402",
        "30403",
    };

    protected static readonly List<string> HangTypeInterior = new List<string>()
    {
        "30103",
        "30104",
    };

    protected static readonly List<string> TableTypeInterior = new List<string>()
    {
        "30201",
        "30303",
        "30302",
    };

    protected static readonly List<string> PuttableTypeInterior = new List<string>()
    {
        "30501",
        "30502",
    };

    protected static readonly List<string> typesDisabledMoveZ = new List<string>()
    {
        "30101",
        "30102",
        "30103",
        "30104",
        "30305",
        "30401",
        "30402",
        "30403",
    };

    /// <summary>
    /// True from the first accepted press until Update sees the mouse button released.
    /// </summary>
    bool pressing;
    /// <summary>
    /// Last committed grid position; CancelMove and CancelMoveChild restore it.
    /// </summary>
    Vector3 savedGridPosition;

    /// <summary>
    /// Local position under a table parent at commit time, restored by CancelMoveChild.
    /// </summary>
    protected Vector3 baseChildPosition = Vector3.zero;
    App.View.Interior.RoomInitializer roomInitializer;

    string type;
    Vector3 scale;
    Vector3 reverseScale;
    bool placeable;

    public string Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Builds a snapshot of the committed fields for the caller; every field is assigned, so the
    /// unassigned struct local may be returned.
    /// </summary>
    public InteriorData InteriorData
    {
        get
        {
            InteriorData data;
            data.posX = currentGridPosition.x;
            data.posY = currentGridPosition.y;
            data.posZ = currentGridPosition.z;
            data.isRight = isRight;
            data.id = itemId;
            data.type = Type;
            return data;
        }
    }

    /// <summary>
    /// Floor items can collide only if both or neither are IsMat; hang items can collide only with
    /// hang items, and wall items only with wall items. Any other pairing returns false.
    /// </summary>
    public bool MayCollision(InteriorItem target)
    {
        if (IsFloor && target.IsFloor)
        {
            if (IsMat == target.IsMat)
                return true;
        }
        else if (IsHang && target.IsHang)
        {
            return true;
        }
        else if (IsWallHang && target.IsWallHang)
        {
            return true;
        }
        return false;
    }

    bool OnPressInterior()
    {
        // Pixel-accurate hit test: the hit's texture coordinate is mapped into the uv
        // sub-rectangle, so a hit at x 0.25 with uv (0,0,1,1) samples column 25% of the texture.
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (getImageObj().collider.Raycast(ray, out hit, float.PositiveInfinity))
        {
            var guvX = hit.textureCoord.x * (uv.xMax - uv.x) + uv.x;
            var guvY = hit.textureCoord.y * (uv.yMax - uv.y) + uv.y;

            // When the mesh is mirrored by UVs instead of a reverse texture, the sample column is
            // mirrored too, so 0.25 becomes 0.75.
            if (isRight && !roomInitializer.HasReverseTexture(itemId))
            {
                guvX = 1f - guvX;
            }
            var _tex = getImageObj().renderer.sharedMaterial.mainTexture as Texture2D;
            var target = _tex.GetPixel(
                (int)(_tex.width * guvX), 
                (int)(_tex.height * guvY));

            // 透過箇所の場合は、下にあるオブジェクトのクリック判定
            if (target.a != 0)
            {
                // Cells are released and the item is moved under the room parent only on the first
                // press frame, not on every repeat press during a drag.
                if (!pressing)
                {
                    StartProcessTouch();
                    transform.parent = roomInitializer.InteriorParent;   // リストからの生成時の位置ズレ防止
                }
                pressing = true;
                // The collider stays off while dragging so that raycasts reach objects underneath;
                // OnReleaseInterior turns it back on.
                getImageObj().collider.enabled = false;
                return true;
            }
        }
        return false;
    }

    private void StartProcessTouch()
    {
        // Only committed items without a parent own cells; children and fresh drops from the list
        // never registered any.
        if (!HasParent() && !isDropedNow)
        {
            roomInitializer.UnsetInteriorCells(this);
        }
    }

    public bool ProcessTouch()
    {
        // A drag can start only on an item already selected through ProcessClick.
        if (!_selected)
        {
            return false;
        }
        return OnPressInterior();
    }

    bool OnClickInterior()
    {
        // Initialize turns off the collider of IsMat items; it is turned on here so the raycast
        // below can hit them.
        if (IsMat)
            getImageObj().collider.enabled = true;

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        
        if (getImageObj().collider.Raycast(ray, out hit, float.PositiveInfinity))
        {
            var guvX = hit.textureCoord.x * (uv.xMax - uv.x) + uv.x;
            var guvY = hit.textureCoord.y * (uv.yMax - uv.y) + uv.y;
            
            if (isRight && !roomInitializer.HasReverseTexture(itemId))
            {
                guvX = 1f - guvX;
            }
            
            var _tex = getImageObj().renderer.sharedMaterial.mainTexture as Texture2D;
            var target = _tex.GetPixel(
                (int)(_tex.width * guvX),
                (int)(_tex.height * guvY)
                );
            // 透過箇所の場合は、下にあるオブジェクトのクリック判定
            if (target.a != 0)
            {
                Enable();
                return true;
            }
        }
        return false;
    }

    public bool ProcessClick()
    {
        return OnClickInterior();
    }

    public void Enable()
    {
        _selected = true;
        if (selectedMark != null) selectedMark.enabled = true;
        // Selection is shown as a half-transparent tint; renderer.material gives this object its
        // own material instance, so the shared material is left unchanged.
        getImageObj().renderer.material.color = new Color(1f, 1f, 1f, 0.5f);
    }

    public void Default()
    {
        _selected = false;
        if (selectedMark != null) selectedMark.enabled = false;
        getImageObj().renderer.material.color = new Color(1f, 1f, 1f, 1f);
        getImageObj().collider.enabled = true;
    }

    public void Disable()
    {
        _selected = false;
        if (selectedMark != null) selectedMark.enabled = false;
        getImageObj().renderer.material.color = new Color(1f, 1f, 1f, 1f);
        getImageObj().collider.enabled = true;
    }

    protected bool isDropedNow;
    protected bool baseIsRight;

    protected InteriorItem baseParent;
    protected GameObject imageObj;

    public void FixPosition()
    {
        // The saved position is updated first so that a later CancelMove returns here; a child
        // refreshes its offset, and a table moves each child's grid by the child's stored offset.
        savedGridPosition = currentGridPosition;
        if (HasParent())
        {
            UpdateChildGrid();
        }
        else if (HasChild())
        {
            foreach (var child in GetChildItems())
            {
                child.UpdateCurrentGridOnParentFix();
            }
        }
        // Only direct children of the room parent register cells, so items sitting on a table do
        // not claim floor cells.
        if (transform.parent == roomInitializer.InteriorParent)
        {
            roomInitializer.InitInteriorCells(currentGridPosition, GetScale(), this);
        }

        isDropedNow = false;
        baseIsRight = isRight;
        baseParent = HasParent() ? GetParent() : null;
        baseChildPosition = HasParent() ? transform.localPosition : Vector3.zero;
        Disable();
    }

    public Vector3 ChildGrid
    {
        get
        {
            return childGrid;
        }
    }

    public void UpdateChildGrid()
    {
        if (!HasParent())
            return;
        
        // Offset from the parent table, e.g. a child at (3,2,0) on a parent at (2,2,0) gets
        // (1,0,0).
        childGrid = CurrentGridPosition - GetParent().CurrentGridPosition;
    }

    public void UpdateCurrentGridOnParentFix()
    {
        if (!HasParent())
            return;

        // Rebuilds the child's absolute grid from the parent's new position plus the stored
        // offset.
        currentGridPosition = GetParent().CurrentGridPosition + childGrid;
    }

    public List<IntVector2> GetChildGridCovered()
    {
        var gridCovered = new List<IntVector2>();
        if (!HasParent())
        {
            return gridCovered;
        }

        int gox, goy, xCount, yCount, i, j;

        // Lists the cells covered relative to the parent, e.g. an offset of (1,2) with scale (2,1)
        // gives (1,2) and (2,2).
        gox = Mathf.FloorToInt(ChildGrid.x);
        goy = Mathf.FloorToInt(ChildGrid.y);

        xCount = Mathf.FloorToInt(GetScale().x) - 1;
        yCount = Mathf.FloorToInt(GetScale().y) - 1;

        for (i = gox; i <= gox + xCount; i++)
        {
            for (j = goy; j <= goy + yCount; j++)
            {
                gridCovered.Add(new IntVector2(i, j));
            }
        }

        return gridCovered;
    }

    protected Vector3 childGrid = Vector3.zero;

    private void OnReleaseInterior()
    {
        pressing = false;
        getImageObj().collider.enabled = true;
        // A drop on a cell that is not placeable returns the item to its saved state.
        if (!placeable)
        {
            CancelMove();
        }
    }

    public void FlipChild()
    {
        if (!HasParent())
            return;

        var pos = transform.localPosition;
        // The local x is mirrored and the offset's x and y are swapped, matching the width/depth
        // swap a flip makes.
        transform.localPosition = new Vector3(pos.x * -1, pos.y, pos.z);

        FlipInterior();
        childGrid = new Vector3(childGrid.y, childGrid.x, childGrid.z);
    }

    public bool CancelMove()
    {
        // A fresh drop has no earlier cells, so if its saved position is now taken, this returns
        // false and leaves the item as it is.
        if (isDropedNow)
        {
            if (!roomInitializer.CheckInteriorPlaceable(this, savedGridPosition, GetScale()))
            {
                return false;
            }
        }
        // An item committed on a table returns to that table instead of to room cells.
        if (baseParent != null)
        {
            return CancelMoveChild();
        }

        // The flip is undone before cells are registered, because GetScale depends on isRight.
        if (isRight != baseIsRight)
            FlipInterior();
        currentGridPosition = savedGridPosition;
        if (HasParent())
        {
            transform.parent = roomInitializer.InteriorParent;
        }
        roomInitializer.InitInteriorCells(currentGridPosition, GetScale(), this);
        FittingPosition(currentGridPosition);

        return true;
    }

    bool CancelMoveChild()
    {
        if(isRight != baseIsRight)
            FlipInterior();
        currentGridPosition = savedGridPosition;
        transform.parent = baseParent.transform;
        transform.localPosition = baseChildPosition;
        if (selectedMark != null)
            SetPlaceableState(true);

        return true;
    }

    public Vector3 GetScale()
    {
        // When mirrored without a reverse texture, width and depth swap, e.g. scale (3,1,2)
        // becomes (1,3,2).
        return (isRight && !roomInitializer.HasReverseTexture(itemId)) ? reverseScale : scale;
    }

    public void Initialize(
            App.View.Interior.RoomInitializer initializer,
            int id,
            bool isRight,
            Vector3 position,
            bool fromList = false
    )
    {
        // isDropedNow stays set until FixPosition, which skips cell registration and removal for
        // an item just dragged in from the list.
        if (fromList)
        {
            isDropedNow = true;
        }
        roomInitializer = initializer;
        itemId = id;
        var shareMat = new Material(Shader.Find ("Unlit/UnlitAlphaWithFade"));
        // The reverse texture is used only where one exists; otherwise the front texture is
        // mirrored later through the mesh UVs.
        var prefix = ((isRight && initializer.HasReverseTexture(id)) ? "Interior_Reverse" : "Interior_Front");
        shareMat.mainTexture = Sy.AssetLoader.Instance.LoadTexture(prefix, string.Concat(id.ToString() ,".png"));
        Initialize(initializer, id, shareMat, new Vector2(shareMat.mainTexture.width, shareMat.mainTexture.height), isRight, position, new Rect(0, 0, 1, 1));
    }

    public void Initialize(
            App.View.Interior.RoomInitializer initializer,
            int id,
            Material shareMat,
            Vector2 texScale,
            bool isRight,
            Vector3 position,
            Rect uv
    )
    {
        roomInitializer = initializer;
        itemId = id;
        baseIsRight = isRight;
        
        // InitializeParams has to run first, because InitializeImageScale and the fitting steps
        // read scale and type.
        InitializeParams();
        InitializeImageScale(texScale, isRight);
        InitializeMaterial(uv, shareMat);
        
        if (IsMat)
        {
            getImageObj().collider.enabled = false;
        }
        getImageObj().layer = LayerMask.NameToLayer("RoomObject");

        // FittingPosition sets localPosition from the raw position, and FittingToGrid reads it
        // back and snaps it by type.
        FittingPosition(position);
        FittingToGrid();

        // When the spot is blocked by a table-type item, the item becomes its child, raised by the
        // table-top height with local z -1, and its offset is recorded.
        if (!roomInitializer.CheckInteriorPlaceable(this, position, GetScale()))
        {
            var grid = roomInitializer.GriddedItem(position);
            if (grid != null && TableTypeInterior.Contains(grid.Type))
            {
                transform.parent = grid.transform;
                transform.localPosition += Vector3.up * grid.GetTableTopHeight();
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -1f);
                baseParent = grid;
                baseChildPosition = transform.localPosition;
                UpdateChildGrid();
            }
        }

        // A fresh drop from the list registers cells only when FixPosition commits it.
        if (transform.parent == roomInitializer.InteriorParent && !isDropedNow)
        {
            roomInitializer.InitInteriorCells(position, GetScale(), this);
        }
        savedGridPosition = currentGridPosition;
    }

    public void InitializeFlip(
            bool isRight
            )
    {
        // Reloads the front or reverse texture for the side and rebuilds scale, image offset and
        // material; uv resets to the full texture.
        var shareMat = new Material(Shader.Find("Unlit/UnlitAlphaWithFade"));
        var prefix = isRight ? "Interior_Reverse" : "Interior_Front";
        shareMat.mainTexture = Sy.AssetLoader.Instance.LoadTexture(prefix, string.Concat(itemId.ToString(), ".png"));
        InitializeParams();
        InitializeImageScale(new Vector2(shareMat.mainTexture.width, shareMat.mainTexture.height), isRight);
        InitializeMaterial(new Rect(0, 0, 1, 1), shareMat);

        return;
    }

    public Vector3 Scale
    {
        get
        {
            return scale;
        }
    }

    public Vector3 ReverseScale
    {
        get
        {
            return reverseScale;
        }
    }

    void InitializeParams()
    {
        // If there is no data, it returns early and keeps the previous type and scale.
        var data = App.Global.InteriorItemService.GetInteriorData(itemId);
        if (data == null)
            return;

        if(data.ContainsKey("type"))
        {
            this.type = (string)data["type"];
        }

        this.scale = GetInteriorScale(itemId);
        this.reverseScale = new Vector3(scale.y, scale.x, scale.z);
    }

    Vector3 GetInteriorScale(int id)
    {
        var data = App.Global.InteriorItemService.GetInteriorData(itemId);
        var scale = Vector3.one;
        if (data != null)
        {
            // Reads width, depth and height for itemId as grid sizes on x, y and z; non-numeric
            // strings make int.Parse throw.
            scale.x = int.Parse((string)data["width"]);
            scale.y = int.Parse((string)data["depth"]);
            scale.z = int.Parse((string)data["height"]);
        }
        return scale;
    }

    void FittingPosition(Vector3 gridPosition)
    {
        // Isometric projection: grid (2,1,0) with scale (1,1,1) gives x=(2-1)*32=32,
        // y=(0-1.5)*32=-48 and z=-4.8-0-2=-6.8.
        transform.localPosition = new Vector3(
                (gridPosition.x - gridPosition.y) * gridOffset,
                (gridPosition.z - ((gridPosition.x + gridPosition.y) * 0.5f)) * gridOffset,
                // Z軸、奥にあるほど埋もれていく(+隙間 496以上だと見えない)
                (gridPosition.z - ((gridPosition.x + gridPosition.y) * 0.5f)) * gridOffset * 0.1f - gridPosition.z * 8f - (scale.x + scale.y)
        );
        
        currentGridPosition = gridPosition;

        transform.localScale = Vector3.one;
        SortByType();
        
        // While a marker exists, every reposition updates placeable, which OnReleaseInterior uses
        // to decide whether to cancel.
        if (selectedMark != null)
            SetPlaceableState(roomInitializer.CheckInteriorPlaceable(this, currentGridPosition, GetScale()));
    }

    public bool Placeable
    {
        get
        {
            return placeable;
        }
    }

    void SetPlaceableState(bool placeable)
    {
        this.placeable = placeable;
        selectedMark.color = placeable ? Color.green : Color.red;
    }

    void SortByType()
    {
        // Adds a fixed depth bias per type after projection, and a further bias while the item is
        // over a put target this frame.
        if (WallTypeInterior.Contains(type))
        {
            transform.localPosition += Vector3.forward * 60f;
        }
        else if (HangTypeInterior.Contains(type))
        {
            transform.localPosition += Vector3.back * 30f;
        }
        else if (type == "30305")
        {
            transform.localPosition += Vector3.forward * 30f;
        }

        if (putTarget != null)
        {
            transform.localPosition += Vector3.back * 10f;
        }
    }
    
    private void FittingToGrid()
    {
        // Wall types snap to a wall, hang types to a raised spot, and everything else to the
        // floor.
        if (WallTypeInterior.Contains(type))
        {
            FittingWall();
            return;
        }
        else
        {
            if (HangTypeInterior.Contains(type))
            {
                FittingHang();
                return;
            }
        }
        FittingFloor();
    }

    private void FittingHang()
    {
        float gridX, gridY, gridZ;
        // Inverse of FittingPosition: local (32,-48) at z 0 gives x 1 and y 3, then x=(1+3)/2=2
        // and y=3-2=1.
        gridX = transform.localPosition.x / gridOffset;
        gridY = transform.localPosition.y / gridOffset;
        gridY -= currentGridPosition.z;
        gridY = -gridY * 2f;

        // タテヨコナナメでサイズ分 0-7
        gridX = (gridX + gridY) * 0.5f;
        gridY = (gridY - gridX);

        // ２つの合計が7以下
        var sum = Mathf.FloorToInt(Mathf.Floor(gridX) + Mathf.Floor(gridY));
        // An over-limit sum is pulled back to the limit: a sum of 10 gives diff -3, so x gains -1
        // and y gains -2 (C# truncates -3/2 to -1 and -3%2 is -1).
        if (sum > hangInteriorSum)
        {
            var diff = hangInteriorSum - sum;
            gridX += (diff / 2);
            gridY += (diff / 2 + (diff % 2));
        }

        // みまいは 0 に補正
        gridX = Mathf.Max(Mathf.Floor(gridX), 0);
        gridY = Mathf.Max(Mathf.Floor(gridY), 0);

        // Z軸は高さ + 奥行き分、オフセットを設定する
        gridZ = (transform.localPosition.y / gridOffset) + (((gridX + gridY)) * 0.5f);
        // Hang items never rest below grid height 2.
        if (gridZ < 2)
        {
            gridZ = 2;
        }
        // A hang item on the zero row or column is snapped as a wall item instead.
        if (gridX == 0 || gridY == 0)
        {
            FittingWall();
            return;
        }
        FittingPosition(new Vector3(gridX, gridY, Mathf.Max(Mathf.Floor(gridZ), 0)));
    }

    public bool IsRight
    {
        get
        {
            return isRight;
        }
    }

    void FittingWall()
    {
        float gridX, gridY, gridZ;
        // An item on the wrong side of x=0 for its facing is flipped, so right-facing items sit at
        // x≤0 and the others at x≥0.
        if (isRight && transform.localPosition.x > 0 || (!isRight && transform.localPosition.x < 0))
        {
            FlipInterior(!isRight);
        }

        // The left wall fixes y at 0 and the right wall fixes x at 0; the other axis comes from
        // the horizontal distance, and x and y are capped at 7 and height at 8.
        if (!isRight)
        {
            gridY = 0;
            gridX = Mathf.Floor(transform.localPosition.x / gridOffset);
        }
        else
        {
            gridX = 0;
            gridY = Mathf.Floor(-transform.localPosition.x / gridOffset);
        }

        // Z軸は高さ + 奥行き分、オフセットを設定する
        gridZ = IsDoor ? 0 : (transform.localPosition.y / gridOffset) + (((gridX + gridY)) * 0.5f);

        // 重なりを防ぐ
        if (gridX > 7) gridX = 7;
        if (gridY > 7) gridY = 7;
        if (gridZ > 8) gridZ = 8;

        FittingPosition(new Vector3(
            gridX,
            gridY,
            Mathf.Max(Mathf.Floor(gridZ), 0)
        ));
    }

    void FittingFloor()
    {
        float gridX, gridY, gridZ;
        // Same inverse mapping as FittingHang, with the height kept and every axis floored and
        // clamped at 0.
        gridX = transform.localPosition.x / gridOffset;
        gridY = transform.localPosition.y / gridOffset;
        gridY -= currentGridPosition.z;
        gridY = -gridY * 2f;

        // タテヨコナナメでサイズ分 0-7
        gridX = (gridX + gridY) * 0.5f;
        gridY = (gridY - gridX);

        gridZ = currentGridPosition.z;

        FittingPosition(new Vector3(
            Mathf.Max(Mathf.Floor(gridX), 0),
            Mathf.Max(Mathf.Floor(gridY), 0),
            Mathf.Max(Mathf.Floor(gridZ), 0)
        ));
    }

    bool isRight;
    Rect uv;

    void InitializeImageScale(Vector2 texScale, bool isRight)
    {
        this.isRight = isRight;

        var image = getImageObj();

        // The image is drawn at 0.8 of the texture's pixel size and offset from the footprint,
        // e.g. scale (2,1,1) gives (-16,0); when not right-facing, x is negated to 16.
        image.transform.localScale = new Vector3(
            texScale.x * 0.8f,
            texScale.y * 0.8f,
            1f
        );
        image.transform.localPosition = new Vector3(
            -scale.x * 16f + scale.y * 16f,
            8f + scale.z * 16f - scale.x * 8f - scale.y * 8f,
            0
        );
        if (!isRight)
        {
            image.transform.localPosition += Vector3.left * image.transform.localPosition.x * 2f;
        }
    }

    Mesh __mesh;
    void InitializeMaterial(Rect uv, Material shareMat)
    {
        var image = getImageObj();
        
        this.uv = uv;

        if(__mesh == null)
        {
            // MeshFilter.mesh gives this object its own mesh copy, which OnDestory destroys.
            __mesh = image.GetComponent<MeshFilter>().mesh;
        }
        // Mirroring swaps xMin and xMax in the UVs when no reverse texture exists.
        if (isRight && !roomInitializer.HasReverseTexture(itemId))
        {
            __mesh.uv = new Vector2[]
                {
                    new Vector2(uv.xMax, uv.yMin),
                    new Vector2(uv.xMin, uv.yMax),
                    new Vector2(uv.xMin, uv.yMin),
                    new Vector2(uv.xMax, uv.yMax)
                };
        }
        else
        {
            __mesh.uv = new Vector2[]
                {
                    new Vector2(uv.xMin, uv.yMin),
                    new Vector2(uv.xMax, uv.yMax),
                    new Vector2(uv.xMax, uv.yMin),
                    new Vector2(uv.xMin, uv.yMax)
                };
        }

        image.renderer.sharedMaterial = shareMat;
    }

    /// <summary>
    /// Table-type item under a puttable item being dragged; Update clears it every frame and
    /// refills it only while dragging.
    /// </summary>
    private InteriorItem putTarget;

    public void FlipInterior()
    {
        FlipInterior(!isRight);
    }

    public void FlipInterior(bool side)
    {
        // Cells are released before the flip, because width and depth swap.
        if (!HasParent() && !isDropedNow)
        {
            roomInitializer.UnsetInteriorCells(this);
        }

        var isReverseType = roomInitializer.HasReverseTexture(itemId);
        if (isReverseType)
        {
            InitializeFlip(side);
        }

        var image = getImageObj();

        if(__mesh == null)
        {
            __mesh = image.GetComponent<MeshFilter>().mesh;
        }

        isRight = side;
        if (isRight && !isReverseType)
        {
            __mesh.uv = new Vector2[]
            {
                new Vector2(uv.xMax, uv.yMin),
                new Vector2(uv.xMin, uv.yMax),
                new Vector2(uv.xMin, uv.yMin),
                new Vector2(uv.xMax, uv.yMax)
            };
        }
        else
        {
            __mesh.uv = new Vector2[]
            {
                new Vector2(uv.xMin, uv.yMin),
                new Vector2(uv.xMax, uv.yMax),
                new Vector2(uv.xMax, uv.yMin),
                new Vector2(uv.xMin, uv.yMax)
            };
        }

        image.transform.localPosition = new Vector3(
                -scale.x * 16f + scale.y * 16f,
                8f + scale.z * 16f - scale.x * 8f - scale.y * 8f,
                0
            );
        if (!isRight)
        {
            image.transform.localPosition += Vector3.left * image.transform.localPosition.x * 2f;
        }
        var newGrid = currentGridPosition;
        // A wall item moves to the other wall by swapping grid x and y.
        if (WallTypeInterior.Contains(type))
        {
            newGrid = new Vector3(newGrid.y, newGrid.x, newGrid.z);
        }
        // A parented item keeps its table-relative position and only rechecks whether it can stay;
        // a root item is reprojected.
        if (!HasParent())
        {
            FittingPosition(newGrid);
        }
        else if (selectedMark != null)
        {
            SetPlaceableState(roomInitializer.CheckInteriorPuttable(this));
        }
        
        if (HasChild())
        {
            foreach (var child in GetChildItems())
            {
                child.FlipChild();
            }
        }
    }

    protected void Update()
    {
        // putTarget is reset before the selection check, so unselected items never keep a stale
        // target.
        putTarget = null;
        if (!_selected)
            return;

        if (pressing)
        {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            // Puttable items drop to height 0 under the room parent before snapping, so the table
            // lookup uses floor cells.
            if (PuttableTypeInterior.Contains(type))
            {
                currentGridPosition.z = 0;
                transform.parent = roomInitializer.InteriorParent;
            }
            FittingToGrid();

            if (PuttableTypeInterior.Contains(type))
            {
                putTarget = roomInitializer.GriddedItem(currentGridPosition);
                // If the table at the cell accepts the item, the item is reprojected, parented to
                // the table (world position kept), and raised by its top height.
                if (putTarget != null && putTarget.CanPuton(this))
                {
                    FittingPosition(currentGridPosition);
                    transform.parent = putTarget.transform;
                    transform.localPosition += Vector3.up * putTarget.GetTableTopHeight();
                }
                else
                {
                    currentGridPosition.z = 0;
                }
            }
        }
        // Release is detected by polling the button, so it fires on the first frame the button is
        // up.
        if (!Input.GetMouseButton(0) && pressing)
        {
            OnReleaseInterior();
        }
    }

    public int GetTableTopHeight()
    {
        int height = 0;
        if (TableTypeInterior.Contains(Type))
        {
            float tempHeight = 0;
            var data = App.Global.InteriorItemService.GetInteriorData(itemId);
            if (data != null && data.Contains("colligion") && float.TryParse(data["colligion"].ToString(), out tempHeight))
            {
                // The "colligion" value is scaled to units and truncated, e.g. 1.5 gives 21;
                // missing or unparsable data gives 0.
                height = (int)(tempHeight * 14);
            }
        }
        return height;
    }

    public bool CanPuton(InteriorItem from)
    {
        // Accepts only a puttable item on a table-type item with a positive top height; a "30302"
        // table takes only "30502".
        if (!PuttableTypeInterior.Contains(from.Type))
        {
            return false;
        }
        else
        {
            if (!TableTypeInterior.Contains(Type))
            {
                return false;
            }
            else
            {
                if (from.Type != "30502" && Type == "30302")
                {
                    return false;
                }
                else
                {
                    return GetTableTopHeight() > 0;
                }
            }
        }
    }

    public InteriorItem CheckTableOver(string fromType, Ray ray)
    {
        RaycastHit hit;
        if (TableTypeInterior.Contains(this.type) && getImageObj().collider.Raycast(ray, out hit, float.PositiveInfinity))
        {
            return this;
        }
        return null;
    }

    public GameObject getImageObj()
    {
        if (imageObj == null)
        {
            imageObj = transform.FindChild("Image").gameObject;
        }
        return imageObj;
    }

    public bool HasParent()
    {
        // Only puttable types can have a parent; for them transform.parent must exist, because it
        // is read without a null check.
        if (PuttableTypeInterior.Contains(Type))
            return (transform.parent.GetComponent<InteriorItem>() != null || putTarget != null);
        return false;
    }

    public InteriorItem GetParent()
    {
        if (HasParent())
        {
            // During a drag, the current frame's put target counts as the parent before the
            // transform parent.
            if (putTarget != null) return putTarget;
            return transform.parent.GetComponent<InteriorItem>();
        }
        return null;
    }

    public bool HasChild()
    {
        return TableTypeInterior.Contains(Type) && GetChildItems().Count > 0;
    }

    public List<InteriorItem> GetChildItems()
    {
        // GetComponentsInChildren also returns this component, so it is filtered out.
        return GetComponentsInChildren<InteriorItem>().Where(item => item != this).ToList();
    }

    public void OnDestory()
    {
        if(__mesh != null)
        {
            Destroy(__mesh);
        }
    }

    void OnDestroy()
    {
        OnDestory();
    }
}
