/*
 * Manages panels as components on new objects under UIMgr: UIDataTable maps an enum id to a panel
 * class and options, OpenTopPanel creates the panel or reuses an open singleton one, puts it at
 * the top of the list and runs Init once and Open on every opening. CloseSelfPanel closes depend
 * panels first, then unlists and destroys the panel. List order is the stacking the back key uses,
 * with depend panels placed just under their owner.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public enum EngineUI
    {
        MaskPanel,
        FloatMessagePanel,
    }

    public enum SDKUI
    {
        CreditsTopEntryPanel,
        CreditsExchangePanel,
        CreditsMainPanel,
        CreditsPopPrizePanel,
        CreditsPopRecordPanel,
        CreditsWheelPanel,
        CreditsDrawPanel,
        CreditsWithdrawPanel,
    }

    public enum BackKeyCodeResult
    {
        PROCESS_AND_BLOCK,
    }

    public enum BerthType
    {
        Center,
        Top,
        Bottom,
    }

    public class PanelData
    {
        public Type panelClass;
        public string path;
        /// <summary>
        /// When true, opening an id that is already open reuses that panel.
        /// </summary>
        public bool singleton;
        public int sortIndex;
    }

    /// <summary>
    /// The registered panels, keyed by the id's enum type and value (so ids of different enums
    /// never clash). The framework's own panels are registered here.
    /// </summary>
    public static class UIDataTable
    {
        private static readonly Dictionary<(Type, int), PanelData> s_Panels = new Dictionary<(Type, int), PanelData>();

        // Off: panels come from their resource paths, not from asset bundles.
        public static bool abMode;

        static UIDataTable()
        {
            // Both are singletons, so all float messages share one panel and all masks share
            // another.
            AddPanelData(EngineUI.MaskPanel, typeof(MaskPanel), "EngineUI/MaskPanel", true, 0);
            AddPanelData(EngineUI.FloatMessagePanel, typeof(FloatMessagePanel), "EngineUI/FloatMessagePanel", true, 0);
        }

        public static void SetABMode(bool mode)
        {
            abMode = mode;
        }

        public static void AddPanelData<T>(T id, Type panelClass, string path, bool singleton, int sortIndex) where T : IConvertible
        {
            PanelData data = new PanelData();
            data.panelClass = panelClass;
            data.path = path;
            data.singleton = singleton;
            data.sortIndex = sortIndex;
            // Assigned through the indexer, so registering an id again replaces its entry.
            s_Panels[Key(id)] = data;
        }

        public static PanelData Get<T>(T id) where T : IConvertible
        {
            PanelData data;
            s_Panels.TryGetValue(Key(id), out data);
            return data;
        }

        internal static (Type, int) Key<T>(T id) where T : IConvertible
        {
            // EngineUI.MaskPanel gives (typeof(EngineUI), 0), a different key from (typeof(SDKUI),
            // 0).
            return (typeof(T), id.ToInt32(null));
        }
    }

    /// <summary>
    /// Opens and closes panels under its own object. The last panel in the list is the top one;
    /// a depend panel sits just under the panel that opened it.
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private readonly List<AbstractPanel> m_Panels = new List<AbstractPanel>();

        public AbstractPanel OpenPanel<T>(T id, params object[] args) where T : IConvertible
        {
            return OpenTopPanel(id, null, args);
        }

        public AbstractPanel OpenTopPanel<T>(T id, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            PanelData data = UIDataTable.Get(id);
            if (data == null || data.panelClass == null)
            {
                Log.e("UIMgr: no panel registered for " + typeof(T).Name + "." + id);
                return null;
            }
            // Non-singleton ids always get a new instance, so several can be open at once.
            AbstractPanel panel = data.singleton ? FindPanel(id) : null;
            if (panel == null)
            {
                // The path only names the object, by its last segment: "EngineUI/MaskPanel" gives
                // "MaskPanel"; the panel is the component added next, not a loaded asset.
                GameObject go = new GameObject(data.path.Substring(data.path.LastIndexOf('/') + 1));
                go.transform.SetParent(transform, false);
                panel = (AbstractPanel)go.AddComponent(data.panelClass);
                m_Panels.Add(panel);
                panel.Init(UIDataTable.Key(id));
            }
            else
            {
                // An open singleton panel moves to the top and is opened again with the new args.
                m_Panels.Remove(panel);
                m_Panels.Add(panel);
            }
            panel.Open(args);
            if (listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        public AbstractPanel FindPanel<T>(T id) where T : IConvertible
        {
            (Type, int) key = UIDataTable.Key(id);
            // FindLast gives the topmost panel with that id.
            return m_Panels.FindLast(panel => panel.key.Equals(key));
        }

        public void ClosePanelAsUIID<T>(T id) where T : IConvertible
        {
            AbstractPanel panel;
            // Ends because CloseSelfPanel takes the panel off the list through Remove.
            while ((panel = FindPanel(id)) != null)
            {
                panel.CloseSelfPanel();
            }
        }

        internal void PlaceBelow(AbstractPanel panel, AbstractPanel owner)
        {
            if (m_Panels.Contains(owner))
            {
                m_Panels.Remove(panel);
                // The owner's index is read after the removal: [A, Owner, P] becomes [A, Owner],
                // then [A, P, Owner]. With the owner unlisted nothing moves.
                m_Panels.Insert(m_Panels.IndexOf(owner), panel);
            }
        }

        internal void Remove(AbstractPanel panel)
        {
            m_Panels.Remove(panel);
        }

        private void Update()
        {
            // The only open panel is the main screen: the back key leaves it open.
            if (Input.GetKeyDown(KeyCode.Escape) && m_Panels.Count > 1)
            {
                // Only the top panel gets the key; its override decides whether it closes.
                m_Panels[m_Panels.Count - 1].OnBackKeyDown();
            }
        }
    }

    public abstract class AbstractPanel : MonoBehaviour
    {
        private readonly List<AbstractPanel> m_DependPanels = new List<AbstractPanel>();
        private ResLoader m_ResLoader;

        /// <summary>
        /// The (enum type, value) pair from UIDataTable.Key, set in Init; FindPanel and
        /// CloseDependPanel match on it.
        /// </summary>
        internal (Type, int) key { get; private set; }

        internal void Init((Type, int) panelKey)
        {
            key = panelKey;
            OnUIInit();
        }

        internal void Open(object[] args)
        {
            OnOpen();
            OnPanelOpen(args);
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        /// <summary>
        /// Closes the panels this one opened as depend panels, then this one.
        /// </summary>
        public void CloseSelfPanel()
        {
            foreach (AbstractPanel panel in m_DependPanels.ToArray())
            {
                // Unity's null check also skips depend panels whose objects were already
                // destroyed.
                if (panel != null)
                {
                    panel.CloseSelfPanel();
                }
            }
            m_DependPanels.Clear();
            // Unlisted first because Destroy takes effect only at the end of the frame, and
            // FindPanel must stop finding the panel at once.
            TMonoSingleton<UIMgr>.S.Remove(this);
            Destroy(gameObject);
        }

        /// <summary>
        /// Opens a panel that closes with this one (e.g. the mask under it).
        /// </summary>
        public void OpenDependPanel<T>(T id, int sortIndex = -1, Action<AbstractPanel> listener = null) where T : IConvertible
        {
            // A singleton depend panel such as the mask is reused if already open, and is then
            // moved under this panel.
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenTopPanel(id, listener);
            if (panel == null)
            {
                return;
            }
            // Keeps one entry when this owner reopens the same reused panel.
            if (!m_DependPanels.Contains(panel))
            {
                m_DependPanels.Add(panel);
            }
            TMonoSingleton<UIMgr>.S.PlaceBelow(panel, this);
        }

        public void CloseDependPanel<T>(T id) where T : IConvertible
        {
            (Type, int) panelKey = UIDataTable.Key(id);
            // Only the first depend panel with that id is closed.
            AbstractPanel panel = m_DependPanels.Find(p => p.key.Equals(panelKey));
            if (panel != null)
            {
                m_DependPanels.Remove(panel);
                panel.CloseSelfPanel();
            }
        }

        public Sprite FindSprite(string spriteName)
        {
            if (m_ResLoader == null)
            {
                m_ResLoader = ResLoader.Allocate(GetType().Name);
            }
            // The atlas is the panel's class name, so a MaskPanel loads "MaskPanel/" plus
            // spriteName from Resources; the loader is created on first use.
            return m_ResLoader.FindSprite(GetType().Name, spriteName);
        }
    }

    /// <summary>
    /// A panel that opens with a short scale tween and can hide with one.
    /// </summary>
    public abstract class AbstractAnimPanel : AbstractPanel
    {
        protected override void OnOpen()
        {
            base.OnOpen();
            // Starts from zero so the panel grows to full size over 0.2 seconds.
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.2f);
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key only shrinks the panel; it stays in UIMgr's list unless an override of
            // OnPanelHideComplete closes it.
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        public void HideSelfWithAnim()
        {
            transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => OnPanelHideComplete());
        }

        protected virtual void OnPanelHideComplete()
        {
        }
    }

    /// <summary>
    /// The dim layer under a panel.
    /// </summary>
    public class MaskPanel : AbstractPanel
    {
    }

    public class FloatMessagePanel : AbstractPanel
    {
        /// <summary>
        /// Set in the inspector; PlayFloatMessage uses it directly.
        /// </summary>
        [SerializeField]
        private Text m_Text;

        /// <summary>
        /// Shows msg moving from one point to another, then closes.
        /// </summary>
        public void PlayFloatMessage(string msg, Vector3 from, Vector3 to)
        {
            m_Text.text = msg;
            // The singleton panel is reused, so a tween left from an earlier message is stopped
            // and the new one starts from from.
            m_Text.transform.DOKill();
            m_Text.transform.position = from;
            // The panel closes itself when the 1.5-second move ends.
            m_Text.transform.DOMove(to, 1.5f).OnComplete(() => CloseSelfPanel());
        }
    }

    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            // The static table registers this id with FloatMessagePanel, so the cast holds.
            FloatMessagePanel panel = (FloatMessagePanel)TMonoSingleton<UIMgr>.S.OpenPanel(EngineUI.FloatMessagePanel);
            panel.PlayFloatMessage(msg, Vector3.zero, Vector3.up * 100f);
        }
    }

    public class BaseLoginPanel : AbstractPanel
    {
    }

    public class BasePlatformPanel : AbstractPanel
    {
    }

    /// <summary>
    /// A list of cells copied from its template child; each shown cell is handed to the
    /// renderer with its index.
    /// </summary>
    public class UGridListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_CellTemplate;

        private readonly List<GameObject> m_Cells = new List<GameObject>();
        private Action<Transform, int> m_CellRenderer;

        public void SetCellRenderer(Action<Transform, int> renderer)
        {
            m_CellRenderer = renderer;
        }

        public void SetDataCount(int count)
        {
            // The template is never shown as a cell.
            m_CellTemplate.SetActive(false);
            while (m_Cells.Count < count)
            {
                // Cells are only ever added: shrinking hides extras and growing again reuses them.
                m_Cells.Add(Instantiate(m_CellTemplate, transform));
            }
            for (int i = 0; i < m_Cells.Count; i++)
            {
                // With 5 cells and a count of 3, cells 3 and 4 are hidden and 0 to 2 are rendered
                // with their indexes.
                m_Cells[i].SetActive(i < count);
                if (i < count)
                {
                    // The renderer must be set before any call with a count above 0.
                    m_CellRenderer(m_Cells[i].transform, i);
                }
            }
        }
    }

    public abstract class IUListItemView : MonoBehaviour
    {
    }
}
