/*
 * A panel that lists every map group as a card and starts a chosen map. Init builds the cards on
 * the first call and only refreshes them on later calls. If Init was asked to, it pauses the game,
 * and Close then resumes it. SelectMap closes the result panels and this panel, then tells
 * UserService and the map view to switch to the new map and enter tower setup.
 */
using MTD.Business;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SelectMapPanelView : BasePanelView
    {
        public LayoutGroup SelectMapElementGrid;
        public GameObject SelectMapElementPrefab;
        public GameObject SelectInsaneMapElementPrefab;
        public GameObject SelectElementMapElementPrefab;

        /// <summary>
        /// Set after the first Init, so the cards are built only once and then reused.
        /// </summary>
        private bool _inited;        
        private bool _needResumeGame;
        public List<SelectMapElementView> List = new List<SelectMapElementView>();    
        /// <summary>
        /// The group ids to show, in on-screen order.
        /// </summary>
        private int[] _mapGroupSeq = {1, 2, 3, 4};    

        #region Method
        public void Init(bool needResumeGame = false)
        {
            _needResumeGame = needResumeGame;

            if(_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            // First call: builds one card per group, in _mapGroupSeq order. Later calls refresh
            // the existing cards instead.
            if(!_inited)
            {
                _inited = true;
                foreach(var item in _mapGroupSeq)
                {
                    List.Add(CreateElementView(UserService.GetMapGroup(item)));
                }
            }
            else
            {
                foreach(var item in List)
                {
                    item.Resubscribe();
                }
            }

            // Resets the scrolled content to y = 0, so the list reopens at its starting position.
            var rectTransform = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, 0f);
            
            RefreshLanguage();
        }

        /// <summary>
        /// The prefab is chosen by MapType ("Insane", "Element" or any other). GetComponent for the
        /// base type also finds the subclass views on those prefabs.
        /// </summary>
        public SelectMapElementView CreateElementView(MapGroup mg)
        {
            GameObject go = null;
            if(mg.MapType == "Insane")
            {
                go = Instantiate(SelectInsaneMapElementPrefab) as GameObject;
            }
            else if(mg.MapType == "Element")
            {
                go = Instantiate(SelectElementMapElementPrefab) as GameObject;
            }
            else
            {
                go = Instantiate(SelectMapElementPrefab) as GameObject;
            }
            
            go.transform.SetParent (SelectMapElementGrid.transform);
            go.transform.localScale = Vector3.one;

            var ev = go.GetComponent<SelectMapElementView>();
            ev.Init(UserService.GetUserMap(mg.NormalMapId), UserService.GetUserMap(mg.HardMapId));
            return ev;
        }

        public override void Close()
        {
            // Each card's disposables are cleared before the panel closes.
            foreach(var item in List)
            {
                item.ClearDisposables();
            }

            base.Close();

            // Resumes only if this Init paused the game.
            if(_needResumeGame)
            {
                ViewManager.CheckResumeGame();
            }
        }

        public void SelectMap(int mapId)
        {
            // Any result or time-warp panel that may be open is closed before the map switch.
            ViewManager.FinishMapPanelView.Close();
            ViewManager.FinishElementMapPanelView.Close();
            ViewManager.LoseWavePanelView.Close();
            ViewManager.LoseElementWavePanelView.Close();
            ViewManager.TimeWarpPanelView.Close();
            
            Close();

            // The map is selected before the obstacles are restored and the map image is updated.
            UserService.SelectMap(mapId);
            ViewManager.MapView.RestoreAllObstacleView(false);
            SoundManager.PlayMusic("background_music");            
            
            ViewManager.TransitionOverlayView.ShowBlackOutOverlay(null);     
            ViewManager.MapView.UpdateMapImage();
            
            ViewManager.MainMenuView.EnterTowerSetupMode();
        }

        public override void RefreshLanguage()
        {
            // The cards are refreshed before the panel's own texts.
            foreach(var item in List)
            {
                item.RefreshLanguage();
            }
            base.RefreshLanguage();
        }
        #endregion
    }
}
