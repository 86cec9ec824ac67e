/*
 * Builds the level map and, in play mode, shows progress on it. ReloadMapLevels replaces all level
 * nodes and connectors, laying them along a sine-shaped path. Start then walks the levels in
 * order, adds up stars from won levels, and locks levels behind world borders whose star
 * requirement is unmet. It colours each node, wires its button to open the play dialog and scrolls
 * the map to the current or first open level. A static singleton set in Awake lets the static
 * properties reach the instance.
 */
using UnityEngine;
using UnityEngine.UI;



[ExecuteInEditMode]
public class Map : MonoBehaviour
{
    [Header("Assoziations")]
    public RectTransform ConnectionLineContainer;
    public RectTransform ConnectionLinePrefab;

    public MessagePlayLevel MsgPlayLevel;
    public MapLevel MapLevelPrefab;

    [Header("Settings")]
    public float OffsetY = 200;

    [Header("Colors")]
    public Color ColorWon = Color.green;
    public Color ColorNotWon = Color.gray;
    public Color ColorAvailable = Color.blue;


    [HideInInspector]
    public int CollectedStars;


    MapLevel[] mapLevelsCache;
    /// <summary>
    /// Cached while playing; in edit mode the children are rescanned on every access.
    /// </summary>
    public static MapLevel[] MapLevels
    {
        get
        {
            if (singleton.mapLevelsCache == null || !Application.isPlaying)
            {
                singleton.mapLevelsCache = singleton.GetComponentsInChildren<MapLevel>();
            }
            return singleton.mapLevelsCache;
        }
    }
    public static int Stars
    {
        get { return singleton.CollectedStars; }
    }

    public static Level CurrentSelectedLevel;

    private static Map singleton;
    private void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        ReloadMapLevels();

        Debug.Log("[MAP] MapLevels Instantiated");
        if (Application.isPlaying)
        {
            MapLevel firstUnwonLevel = null;
            MapLevel lastWonLevel = null;


            // Forces a fresh scan of the nodes created by ReloadMapLevels.
            mapLevelsCache = null;
            CollectedStars = 0;
            for (int i = 0; i < MapLevels.Length; i++)
            {
                MapLevel mapLevel = MapLevels[i];
                GameManager.LevelProcess lvlProcess = GameManager.GetLevelprocess(mapLevel.level);
                if (mapLevel.level == GameManager.CurrentStartedLevel)
                {
                    lastWonLevel = mapLevel;
                }


                // Stars are summed in level order, so a border compares NeededStars with stars
                // from earlier levels only. The first level past a border that lacks stars locks
                // it, and RuntimeLocked then locks every later level past that border.
                foreach (var item in GameManager.WorldBorders)
                {
                    if (mapLevel.level.Number > item.AfterLevel && !item.RuntimeLocked)
                    {
                        if (item.NeededStars > CollectedStars)
                        {
                            lvlProcess.Locked = true;
                            item.RuntimeLocked = true;
                        }
                    }
                    else if (mapLevel.level.Number > item.AfterLevel && item.RuntimeLocked)
                    {
                        lvlProcess.Locked = true;
                    }
                }


                if (lvlProcess.Won && !lvlProcess.Locked)
                {
                    CollectedStars += lvlProcess.Rating;
                }

                if (lvlProcess.Locked)
                {
                    mapLevel.GetComponentInChildren<Image>().color = ColorNotWon;
                }
                else if (lvlProcess.Won)
                {
                    mapLevel.GetComponentInChildren<Image>().color = ColorWon;
                }
                else
                {
                    if (firstUnwonLevel == null)
                    {
                        firstUnwonLevel = mapLevel;
                    }

                    mapLevel.GetComponentInChildren<Image>().color = ColorAvailable;
                    mapLevel.GetComponent<Animator>().SetBool("Playable", true);
                }

                // Copied per iteration because the lambda would otherwise capture the shared loop
                // variable i and see its final value.
                int LevelNumber = i + 1;
                MapLevels[i].button.onClick.AddListener(() =>
                {
                    if (!lvlProcess.Locked)
                    {
                        SoundSystem.PlayClick();
                        Map.CurrentSelectedLevel = mapLevel.level;
                        MsgPlayLevel.Open();
                        MsgPlayLevel.MsgBox.TitleText.text = "Level " + LevelNumber;
                    }
                });
            }


            // Scrolls to the level last started, or else to the first open one. The parent moves
            // down by the level's y minus 1000; a level at 2600 shifts it by 1600.
            if (lastWonLevel == null)
            {
                if (firstUnwonLevel != null)
                {
                    float y = ((RectTransform)firstUnwonLevel.transform).anchoredPosition.y;
                    RectTransform rect = this.transform.parent as RectTransform;
                    Vector3 position = rect.anchoredPosition;
                    position.y -= y - 1000;
                    rect.anchoredPosition = position;
                }
            }
            else
            {
                float y = ((RectTransform)lastWonLevel.transform).anchoredPosition.y;
                RectTransform rect = this.transform.parent as RectTransform;
                Vector3 position = rect.anchoredPosition;
                position.y -= y - 1000;
                rect.anchoredPosition = position;
            }

            Debug.Log("[MAP] Status Updated");
        }
    }

    /// <summary>
    /// Destroys every connector and level node, then creates one node per level and sets its
    /// number. Node i sits at y = 400(i+1) + OffsetY and x = sin(0.15πi) × 500, tilted −cos(0.15πi)
    /// × 57.3° × 0.55. Node 0 lands at y 600 (default offset), x 0, about −31.5°.
    /// </summary>
    public void ReloadMapLevels()
    {
        Level[] levels = GameManager.Levels;

        // The result includes the container itself, which must survive.
        RectTransform[] rectTransforms = ConnectionLineContainer.GetComponentsInChildren<RectTransform>();
        foreach (var item in rectTransforms)
        {
            if (item != ConnectionLineContainer)
                DestroyImmediate(item.gameObject);
        }
        mapLevelsCache = null;
        MapLevel[] mapLevels = MapLevels;
        foreach (var item in mapLevels)
        {
            DestroyImmediate(item.gameObject);
        }


        foreach (Level item in levels)
        {
            Component component = Instantiate(MapLevelPrefab, this.transform, false);
            component.GetComponent<RectTransform>().localPosition = Vector3.one;
            component.transform.localScale = Vector3.one;
        }
        mapLevelsCache = null;

        float max = 500;
        for (int i = 0; i < MapLevels.Length && i < levels.Length; i++)
        {
            GameManager.Levels[i].Number = i + 1;
            MapLevels[i].SetLevel(levels[i], i + 1);
            Vector3 pos = MapLevels[i].GetComponent<RectTransform>().anchoredPosition;
            pos.y = 400 * (i + 1) + OffsetY;
            pos.x = Mathf.Sin(i * Mathf.PI * 0.15f) * max;
            pos.z = 0;
            MapLevels[i].GetComponent<RectTransform>().anchoredPosition = pos;
            MapLevels[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 200);
            MapLevels[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200);

            Vector3 rot = MapLevels[i].transform.localEulerAngles;
            rot.z = -Mathf.Cos(i * Mathf.PI * 0.15f) * Mathf.Rad2Deg * 0.55f;
            MapLevels[i].transform.localEulerAngles = rot;

            // Each connector sits between node i−1 and node i, at phase i−0.5 and 200 below node i
            // (half the 400 spacing), turned a further 90°.
            if (i > 0)
            {
                RectTransform rect = Instantiate(ConnectionLinePrefab);
                rect.SetParent(ConnectionLineContainer);
                rect.localScale = Vector3.one;
                rect.localPosition = Vector3.one;
                Vector3 rectPos = rect.anchoredPosition;
                rectPos.y = (pos.y) - 200;
                rectPos.x = Mathf.Sin((i - 0.5f) * Mathf.PI * 0.15f) * max;
                rectPos.z = 0;
                rect.anchoredPosition = rectPos;
                Vector3 rectRot = rect.localEulerAngles;
                rectRot.z = -Mathf.Cos((i - 0.5f) * Mathf.PI * 0.15f) * Mathf.Rad2Deg * 0.55f + 90;
                rect.localEulerAngles = rectRot;
            }
        }
    }
}
