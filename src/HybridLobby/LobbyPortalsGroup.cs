/*
 * Manages one page of lobby portals placed into fixed sockets. AddPortal creates a portal from a
 * prefab chosen by the game's portal type, or an empty one for null, parents it to the next free
 * socket and forwards its reward events as the group's single RewardCollected. Press tweens are
 * gathered into static lists shared by all groups. Initialize adds the lobby's StartTweenOnPress
 * and its tween lists, and AddTweens adds every portal's tween components. UpdateTweens then sets
 * each collected tween to drag mode with scroll sounds and merges the lobby's tweens into it.
 */
using System;
using System.Collections.Generic;
using Slots.GameFlow;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HybridLobby
{
    /// <summary>
    /// Класс схватывает RewardCollected компонент PortalBase и вызывает один RewardCollected для мозаики.
    /// </summary>
    public class LobbyPortalsGroup : MonoBehaviour
    {
        [SerializeField] protected PortalBase emptyPortalPrefab;
        [SerializeField] protected PortalBase portalPrefab;
        [SerializeField] protected PortalBase secretPortalPrefab;
        /// <summary>
        /// Portals are parented to these in order; RepositionSockets positions the first four.
        /// </summary>
        [SerializeField] protected Transform[] sockets;
        /// <summary>
        /// These lists are static and shared by every group. Since Initialize runs once per group,
        /// the same lobby tweens are appended once per group, and UpdateTweens skips any tween
        /// already present in a target list.
        /// </summary>
        private static readonly List<UITweener> additionalTweensToPressed = new List<UITweener>();
        private static readonly List<UITweener> additionalTweensToUnpressed = new List<UITweener>();
        private static readonly List<StartTweenOnPress> tweens = new List<StartTweenOnPress>();
        private DownloadPopup downloadPopup;
        private readonly List<PortalBase> items = new List<PortalBase>();
        private Transform myTransform;

        public event Action<long> RewardCollected;

        public bool HasEmptyItem
        {
            // Only the last portal is checked, so empty slots must come last; on an empty group
            // the indexer throws.
            get { return items[items.Count - 1].Item == null; }
        }

        public PortalBase this[int i]
        {
            get { return items[i]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public StartTweenOnPress StartTweenOnPress { get; private set; }

        public Transform Transform
        {
            get
            {
                if (myTransform == null)
                    myTransform = transform;
                return myTransform;
            }
        }

        public static void UpdateTweens()
        {
            for (var i = 0; i < tweens.Count; i++)
            {
                var tween = tweens[i];
                var unpressedTweens = tween.TweensToUnpressed;
                // Every collected tween, the lobby's own included, is switched to drag mode with
                // the scroll start and stop sound keys.
                tween.type = global::StartTweenOnPress.Type.Drag;
                tween.pressedSoundKey = "ScrollStart";
                tween.unpressedSoundKey = "ScrollStop";
                for (var j = 0; j < additionalTweensToUnpressed.Count; j++)
                {
                    var additionalTween = additionalTweensToUnpressed[j];
                    // The Contains check adds each tween to the target list at most once, even
                    // though the static lists hold duplicates.
                    if (!unpressedTweens.Contains(additionalTween))
                        unpressedTweens.Add(additionalTween);
                }

                var pressedTweens = tween.TweensToPressed;
                for (var j = 0; j < additionalTweensToPressed.Count; j++)
                {
                    var additionalTween = additionalTweensToPressed[j];
                    if (!pressedTweens.Contains(additionalTween))
                        pressedTweens.Add(additionalTween);
                }
            }
        }

        public void AddEmptyPortals()
        {
            // Fills only the remaining sockets; with four sockets and one portal, three empty
            // portals are added.
            if (Count < sockets.Length)
            {
                var toAdd = sockets.Length - Count;
                for (var i = 0; i < toAdd; i++)
                    AddPortal((Game) null);
            }
        }

        public void AddPortal(PortalBase portal)
        {
            portal.RewardCollected += Portal_RewardCollected;
            var tr = portal.Transform;
            // The current count is used as the socket index, so adding to a full group throws; the
            // lobby checks IsFull before adding.
            tr.parent = sockets[items.Count];
            tr.localPosition = Vector3.zero;
            items.Add(portal);
        }

        public void AddPortal(Game item)
        {
            var portalView = CreatePortal(item);
            AddPortal(portalView);
        }

        public void AddTweens()
        {
            foreach (var portal in items)
                AddTweens(portal.gameObject);
        }

        public void Clear()
        {
            foreach (var portal in items)
                portal.RewardCollected -= Portal_RewardCollected;

            items.Clear();
        }

        public IList<PortalBase> GetAllItems()
        {
            // Returns a copy, so callers cannot change the group's own list.
            return items.ToArray();
        }

        public int GetMaxLevel()
        {
            // Returns -1 when the group is empty or its last slot holds no game.
            if (items.Count > 0)
            {
                var game = items[items.Count - 1].Item;
                if (game != null)
                    return game.Level;
            }
            return -1;
        }

        public int GetMinLevel()
        {
            // Reads the game in the first slot, so that slot must hold a game.
            return items[0].Item.Level;
        }

        public void Initialize(StartTweenOnPress startTweenOnPress, DownloadPopup downloadPopup,
            float portalWidthWithPadding)
        {
            tweens.Add(startTweenOnPress);
            additionalTweensToPressed.AddRange(startTweenOnPress.TweensToPressed);
            additionalTweensToUnpressed.AddRange(startTweenOnPress.TweensToUnpressed);
            StartTweenOnPress = startTweenOnPress;
            this.downloadPopup = downloadPopup;
            RepositionSockets(portalWidthWithPadding);
        }

        public bool IsFull()
        {
            return Count == sockets.Length;
        }

        public void LoadImages()
        {
            foreach (var portalView in items)
                portalView.LoadImage();
        }

        private void Portal_RewardCollected(long reward)
        {
            OnRewardCollected(reward);
        }

        protected void OnRewardCollected(long reward)
        {
            var handler = RewardCollected;
            // Copying to a local first means the null check and the call use the same delegate.
            if (handler != null) handler(reward);
        }

        private void AddTweens(GameObject portalGameObject)
        {
            var tweens = portalGameObject.GetComponentsInChildren<StartTweenOnPress>(true);
            // Adds every StartTweenOnPress under the portal, inactive ones included, to the shared
            // static list.
            LobbyPortalsGroup.tweens.AddRange(tweens);
        }

        private PortalBase CreatePortal(Game item)
        {
            // The portal is first created under the group itself, and AddPortal then moves it into
            // a socket.
            var portal = NGUITools.AddChild(gameObject, GetPortalPrefab(item));
            var portalView = portal.GetComponent<PortalBase>();
            portalView.Initialize(item, downloadPopup);
            return portalView;
        }

        private GameObject GetPortalPrefab(Game item)
        {
            if (item == null)
                return emptyPortalPrefab.gameObject;

            switch (item.PortalType)
            {
                case PortalType.Secret:
                case PortalType.SecretUnlocked:
                    return secretPortalPrefab.gameObject;
                case PortalType.LocalGame:
                case PortalType.Downloaded:
                case PortalType.AvailableForDownload:
                    return portalPrefab.gameObject;
                default:
                    // Any other portal type has no prefab and throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void RepositionSockets(float portalWidthWithPadding)
        {
            // Spreads four sockets around the group's origin, one portal-with-padding apart; 628
            // gives -942, -314, 314 and 942.
            sockets[0].localPosition = new Vector3(portalWidthWithPadding*-1.5f, 0, 0);
            sockets[1].localPosition = new Vector3(portalWidthWithPadding*-.5f, 0, 0);
            sockets[2].localPosition = new Vector3(portalWidthWithPadding*.5f, 0, 0);
            sockets[3].localPosition = new Vector3(portalWidthWithPadding*1.5f, 0, 0);
        }

        public PortalBase GetItemByGame(Game game)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Compares by reference and returns the first match, or null if no portal holds
                // the game.
                if (item.Item == game)
                    return item;
            }

            return null;
        }
    }
}
