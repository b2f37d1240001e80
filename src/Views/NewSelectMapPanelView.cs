/*
 * Map selection panel with Classic and Adv tabs. The first Init builds one card per map group,
 * putting Normal and Insane groups in the classic list and Element and MasterChallenge groups in
 * the adventure list; later calls only refresh the existing cards. Init also scrolls back to the
 * top, opens the Classic tab and binds the energy texts to the user's energy and refill timer.
 * Selecting a map checks and spends energy when needed, closes result and setting panels along
 * with this one, resets the map view, then starts a master challenge wave or tower setup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Melsatra;

using MTD.Business;

namespace MTD.Views
{
    public class NewSelectMapPanelView : BasePanelView
    {
        
        public GameObject BtnAdv;
        public GameObject BtnClassic;

        public GameObject ClassicContainer;
        public GameObject AdvContainer;

        public GameObject NewSelectMapClassicPrefab;
        public GameObject NewSelectMapAdvPrefab;

        public LayoutGroup NewSelectMapElementGrid;

        public Text TextEnergyActiveTag;
        public Text TextNextEnergyActiveTag;

        public Text TextEnergyInactiveTag;
        public Text TextNextEnergyInactiveTag;

        public GameObject ImageEnergyBgInactiveTag;
        public GameObject ImageEnergyBgActiveTag;

        /// <summary>
        /// Set by the first Init so the cards are built only once.
        /// </summary>
        private bool _inited = false;
        /// <summary>
        /// Records whether Init paused the game, so that Close asks for a resume only in that case.
        /// </summary>
        private bool _needResumeGame;

        private List<NewSelectMapElementView> _classicList;
        private List<NewSelectMapElementView> _advList;

        private TagMap _currentTag;

        private List<NewSelectMapElementView> ClassicList
        {
            get
            {
                if (_classicList == null)
                {
                    _classicList = new List<NewSelectMapElementView>();
                }

                return _classicList;
            }
        }

        private List<NewSelectMapElementView> AdvList
        {
            get
            {
                if (_advList == null)
                {
                    _advList = new List<NewSelectMapElementView>();
                }

                return _advList;
            }
        }

        /// <summary>
        /// First hides the open tab's cards and container and shows its tab button again, then
        /// shows the new tab's cards and container and hides its button. When the current tag is
        /// None, the first switch does nothing.
        /// </summary>
        private void ChangeTag(TagMap tag)
        {
            switch(_currentTag)
            {
                case TagMap.Classic:
                    foreach (var item in ClassicList)
                    {
                        item.gameObject.SetActive(false);
                    }

                    BtnClassic.SetActive(true);
                    ClassicContainer.SetActive(false);
                    break;
                case TagMap.Adv:
                    foreach (var item in AdvList)
                    {
                        item.gameObject.SetActive(false);
                    }

                    BtnAdv.SetActive(true);
                    AdvContainer.SetActive(false);
                    break;
            }

            _currentTag = tag;

            switch (_currentTag)
            {
                case TagMap.Classic:
                    foreach (var item in ClassicList)
                    {
                        item.gameObject.SetActive(true);
                    }

                    BtnClassic.SetActive(false);
                    ClassicContainer.SetActive(true);

                    break;
                case TagMap.Adv:
                    foreach (var item in AdvList)
                    {
                        item.gameObject.SetActive(true);
                    }

                    BtnAdv.SetActive(false);
                    AdvContainer.SetActive(true);
                    break;
            }
        }

        public void Init(bool needResumeGame = false)
        {
            _needResumeGame = needResumeGame;

            if (_needResumeGame)
            {
                ViewManager.PauseGame();
            }

            if (!_inited)
            {
                _inited = true;
                // Runs once; later calls reuse these cards and only refresh their lock state.
                foreach (var item in UserService.AllMapGroupId)
                {
                    MapGroup mg = UserService.GetMapGroup(item);
                    CreateElementView(mg);
                }
            }
            else
            {
                foreach (var item in ClassicList)
                {
                    item.Resubscribe();
                }

                foreach (var item in AdvList)
                {
                    item.Resubscribe();
                }
            }

            // Searches inactive children too; setting y to 0 moves the first VerticalLayoutGroup
            // found back to the top.
            RectTransform scrollrect = this.GetComponentInChildren<VerticalLayoutGroup>(true).GetComponent<RectTransform>();
            scrollrect.anchoredPosition = new Vector2(scrollrect.anchoredPosition.x, 0f);

            // ResetTag hides everything and sets the tag to None, so the following ChangeTag only
            // has to show the Classic tab.
            ResetTag();
            ChangeTag(TagMap.Classic);

            // Each Init adds subscriptions to UserEnergy and EnergyRemainTime, and the direct
            // calls below fill in the texts without waiting for a change.
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, int>(UserService.UserData, () => UserService.UserData.UserEnergy, OnUpdateEnergy));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserData, int>(UserService.UserData, () => UserService.UserData.EnergyRemainTime, OnUpdateEnergyRemainTime));

            OnUpdateEnergy();
            OnUpdateEnergyRemainTime();
            OnUpdateShowEnergy();
            RefreshLanguage();
        }

        /// <summary>
        /// The energy display is shown when at least one adventure card has an unlocked difficulty;
        /// with no adventure cards, it stays hidden.
        /// </summary>
        private void OnUpdateShowEnergy()
        {
            bool show = false;

            foreach (var item in AdvList)
            {
                if (!item.IsAllLocked())
                {
                    show = true;
                    break;
                }
            }

            ImageEnergyBgActiveTag.SetActive(show);
            ImageEnergyBgInactiveTag.SetActive(show);
        }

        private void OnUpdateEnergy()
        {
            // Writes the current energy over the maximum, so 3 energy with a maximum of 5 gives
            // "3/5", and puts the same text on both tab versions.
            string text = string.Format("{0}/{1}", UserService.UserData.UserEnergy, UserService.GetGeneralConfig("MaximumEnergyCount"));

            TextEnergyActiveTag.text = TextEnergyInactiveTag.text = text;
        }

        private void OnUpdateEnergyRemainTime()
        {
            TextNextEnergyActiveTag.text = TextNextEnergyInactiveTag.text = Converters.UnitTimerText(UserService.UserData.EnergyRemainTime, true, 2);
        }

        private void CreateElementView(MapGroup mg)
        {
            GameObject go = null;
            List<NewSelectMapElementView> list = null;

            if (mg.MapType == "Normal" || mg.MapType == "Insane")
            {
                go = Instantiate<GameObject>(NewSelectMapClassicPrefab);
                list = ClassicList;
            }
            else if (mg.MapType == "Element" || mg.MapType == "MasterChallenge")
            {
                go = Instantiate<GameObject>(NewSelectMapAdvPrefab);
                list = AdvList;
            }

            // SetParent keeps the world transform, which can change the local scale, so the scale
            // is set back to one afterwards.
            go.transform.SetParent(NewSelectMapElementGrid.transform);
            go.transform.localScale = Vector3.one;

            NewSelectMapElementView nmev = go.GetComponent<NewSelectMapElementView>();
            // Each card reports selections through SelectMap.
            nmev.Init(mg, SelectMap);
            list.Add(nmev);
        }

        /// <summary>
        /// Shows both tab buttons, hides both containers and every card, and marks no tab as open.
        /// </summary>
        private void ResetTag()
        {
            BtnAdv.SetActive(true);
            BtnClassic.SetActive(true);

            ClassicContainer.SetActive(false);
            AdvContainer.SetActive(false);

            _currentTag = TagMap.None;
            foreach (var item in ClassicList)
            {
                item.gameObject.SetActive(false);
            }

            foreach (var item in AdvList)
            {
                item.gameObject.SetActive(false);
            }
        }

        #region UI Interaction

        public void OnBtnClassicClick()
        {
            ChangeTag(TagMap.Classic);
        }

        public void OnBtnAdvClick()
        {
            ChangeTag(TagMap.Adv);
        }

        /// <summary>
        /// Clears the subscriptions of every card before the base close, and resumes the game only
        /// if this panel's Init paused it.
        /// </summary>
        public override void Close()
        {
            foreach (NewSelectMapElementView item in ClassicList)
            {
                item.ClearDisposables();
            }

            foreach (NewSelectMapElementView item in AdvList)
            {
                item.ClearDisposables();
            }

            base.Close();

            if (_needResumeGame)
            {
                ViewManager.CheckResumeGame();
            }
        }


        public void SelectMap(int mapId)
        {
            Map map = UserService.GetMap(mapId);

            // A map that needs energy requires at least one unit; at zero or less, the
            // out-of-energy panel opens and selection stops with nothing else changed. A null map
            // skips this check and later goes to tower setup.
            if (map != null&& map.NeedEnergy)
            {
                if (UserService.UserData.UserEnergy <= 0)
                {
                    ViewManager.OutOfEnergyPanelView.Show(true);
                    ViewManager.OutOfEnergyPanelView.Init();
                    return;
                }
                else
                {
                    UserService.UseEnergy();
                }
            }

            // Result, lose, time warp and setting panels are all closed along with this panel
            // before the map is switched.
            ViewManager.FinishMapPanelView.Close();
            ViewManager.FinishElementMapPanelView.Close();
            ViewManager.FinishMasterMapPanelView.Close();
            ViewManager.LoseWavePanelView.Close();
            ViewManager.LoseElementWavePanelView.Close();
            ViewManager.LoseMasterWavePanelView.Close();
            ViewManager.TimeWarpPanelView.Close();
            ViewManager.SettingPanelView.Close();

            Close();

            // Obstacles are restored, enemies removed and the map view reset before UserService
            // switches to the new map id and the map image is updated.
            ViewManager.MapView.RestoreAllObstacleView(false);
            ViewManager.MapView.RemoveAllEnemyView();
            ViewManager.MapView.ResetSalemanAndBonusman();
            UserService.SelectMap(mapId);
            SoundManager.PlayMusic("background_music");

            ViewManager.TransitionOverlayView.ShowBlackOutOverlay(null);
            ViewManager.MapView.UpdateMapImage();

            // Master challenges skip tower setup: standby enemies are despawned, the game resumes
            // and the wave starts at once, while other maps go into tower setup mode.
            if (map != null && map.MapType == "MasterChallenge")
            {
                ViewManager.MapView.DespawnStandbyEnemyView();
                ViewManager.MapView.DespawnStaticStandbyEnemyView();
                ViewManager.MapView.DespawnStaticStandbyMasterChallengeEnemyView();
                ViewManager.CheckResumeGame();
                UserService.StartMasterWaveWithSelection();
            }
            else
            {
                ViewManager.MainMenuView.EnterTowerSetupMode();
            }

            
        }

        #endregion

        /// <summary>
        /// None means no tab is open, the state ResetTag sets.
        /// </summary>
        private enum TagMap
        {
            None,
            Classic,
            Adv
        }
    }
}
