/*
 * One of two cards on the pick-one panel, shown either as a tower choice or as a player-skill
 * (buff) choice. Each Init overload first calls ResetAttribute, which hides both containers,
 * clears both callbacks and kills running tweens, then fills only its own mode. The owning panel
 * passes in a callback, and the card's buttons call it with the stored tower group or skill. The
 * buff mode starts an endless glow spin that is kept in TweenerList so StopAllAnimation can end
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MTD.Business;
using Melsatra;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SelectBuffOrTowerElementView : BaseElementView
    {
        public Image ImageTop;
        public Image ImageFront;
        public Image ImageBottom;
        public GameObject BuffContainer;
        public GameObject TowerContainer;
        public Image ImageGlow;
        public Image ImageBuff;
        public Text TextBuffName;
        public Text TextBuffDescription;
        public Text TextValue;
        public Text TextOrgValue;
        public Text TextFinalValue;
        public Image ImageTower;
        public Text TextTowerName;
        public Image[] ImageStar;

        /// <summary>
        /// Only one of _utg and _ups is set at a time, depending on which Init ran last.
        /// </summary>
        private UserTowerGroup _utg;
        private UserPlayerSkill _ups;
        private System.Action<UserTowerGroup> _cbSelectTower;
        private System.Action<UserPlayerSkill> _cbSelectBuff;
        /// <summary>
        /// Built on first use from the ImageStar array and then reused, because the star update
        /// helper takes a List.
        /// </summary>
        private List<Image> _imageStarList;
        private List<Tweener> _tweenerList;

        #region Method
        /// <summary>
        /// Sets up tower mode; _cbSelectTower receives the tower group when Choose is pressed.
        /// </summary>
        public void Init(UserTowerGroup utg, System.Action<UserTowerGroup> cb)
        {
            ResetAttribute();

            _utg = utg;
            _cbSelectTower = cb;
            
            TowerContainer.SetActive(true);

            ImageTower.sprite = ViewManager.GetTowerSprite(_utg);
            ImageTower.SetNativeSize();
            TextTowerName.text = UserService.GetTowerText("Name", _utg.TowerId);
            
            if(_imageStarList == null)
            {
                _imageStarList = new List<Image>();
                for(int i = 0; i < ImageStar.Length; i++)
                {
                    _imageStarList.Add(ImageStar[i]);
                }
            }

            ViewManager.UpdateGachaLevelStarList(_utg.GachaLevel, _imageStarList);

            // The top and front share one tint and the bottom gets a second one; an unknown rarity
            // falls back to the same colours as "Common".
            switch(_utg.Rarity)
            {
                case "Common":
                    ImageTop.color = new Color32(81, 110, 149, 255);
                    ImageFront.color = new Color32(81, 110, 149, 255);
                    ImageBottom.color = new Color32(214, 232, 244, 255);
                    break;
                case "Rare":
                    ImageTop.color = new Color32(44, 85, 162, 255);
                    ImageFront.color = new Color32(44, 85, 162, 255);
                    ImageBottom.color = new Color32(78, 195, 240, 255);
                    break;
                case "Epic":
                    ImageTop.color = new Color32(127, 26, 164, 255);
                    ImageFront.color = new Color32(127, 26, 164, 255);
                    ImageBottom.color = new Color32(235, 128, 240, 255);
                    break;
                case "Legendary":
                    ImageTop.color = new Color32(208, 88, 30, 255);
                    ImageFront.color = new Color32(208, 88, 30, 255);
                    ImageBottom.color = new Color32(252, 245, 71, 255);
                    break;
                case "Ultra":
                    ImageTop.color = new Color32(153, 73, 204, 255);
                    ImageFront.color = new Color32(153, 73, 204, 255);
                    ImageBottom.color = new Color32(214, 131, 234, 255);
                    break;
                default:
                    ImageTop.color = new Color32(81, 110, 149, 255);
                    ImageFront.color = new Color32(81, 110, 149, 255);
                    ImageBottom.color = new Color32(214, 232, 244, 255);
                    break;
            }
        }

        /// <summary>
        /// Sets up buff mode with fixed tints; _cbSelectBuff receives the skill when Confirm is
        /// pressed.
        /// </summary>
        public void Init(UserPlayerSkill ups, System.Action<UserPlayerSkill> cb)
        {
            ResetAttribute();

            _ups = ups;
            _cbSelectBuff = cb;

            BuffContainer.SetActive(true);

            ImageTop.color = new Color32(153, 73, 204, 255);
            ImageFront.color = new Color32(153, 73, 204, 255);
            ImageBottom.color = new Color32(214, 131, 234, 255);
            
            ImageBuff.sprite = ViewManager.IconAtlas.GetSprite(_ups.PlayerSkill.Icon);
            ImageBuff.SetNativeSize();

            TextBuffName.text = UserService.GetOtherText("PlayerSkillName", _ups.PlayerSkillId);
            TextBuffDescription.text = UserService.GetOtherText("PlayerSkillDescription", _ups.PlayerSkillId);

            // The values before and after the next upgrade are formatted by skill id; ids not
            // listed here leave both texts as they were.
            switch(_ups.PlayerSkillId)
            {
                case 23:
                case 24:
                case 25:
                    // At level 0 the current value is shown as "0" instead of being read from
                    // CurrentPlayerSkillUpgrade. Amounts are truncated to long before they are
                    // shortened.
                    TextOrgValue.text = (_ups.Level == 0)? "0" : Converters.ShortenNumberText((long)_ups.CurrentPlayerSkillUpgrade.Amount);
                    TextFinalValue.text = Converters.ShortenNumberText((long)_ups.NextPlayerSkillUpgrade.Amount);
                    break;
                case 26:
                    TextOrgValue.text = (_ups.Level == 0)? "0" : Converters.ShortenNumberText((long)_ups.CurrentPlayerSkillUpgrade.Amount);
                    TextFinalValue.text = Converters.ShortenNumberText((long)_ups.NextPlayerSkillUpgrade.Amount);
                    break;
                case 27:
                case 28:
                    // These two ids are shown as percentages; an amount of 0.15 becomes (long)15,
                    // shown as "15%".
                    TextOrgValue.text = (_ups.Level == 0)? "0" : Converters.ShortenNumberText((long)(_ups.CurrentPlayerSkillUpgrade.Amount * 100f)) + "%";
                    TextFinalValue.text = Converters.ShortenNumberText((long)(_ups.NextPlayerSkillUpgrade.Amount * 100f)) + "%";
                    break;
                case 29:
                    // Shows how many obstacle views are not dead against how many obstacle views
                    // there are in total.
                    int standingForceFieldsCount = ViewManager.MapView.ObstacleViewList.Where(x => !x.IsDead()).Count();
                    TextOrgValue.text = standingForceFieldsCount.ToString();
                    TextFinalValue.text = ViewManager.MapView.ObstacleViewList.Count.ToString();
                    break;
            }

            // TextValue holds the currency cost of the next upgrade.
            TextValue.text = Converters.ShortenNumberText(_ups.NextPlayerSkillUpgrade.UpgradeCurrencyAmount);

            RefreshLanguage();

            // The rotation is reset first so each Init starts the spin from zero. A 90-degree turn
            // over 2 s that loops incrementally forever gives a steady 45 degrees per second on
            // unscaled time.
            ImageGlow.rectTransform.rotation = Quaternion.identity;
            TweenerList.Add( 
                ImageGlow.transform.DORotate(new Vector3(0f, 0f, 90f), 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true)
            );
        }

        private void ResetAttribute()
        {
            _ups = null;
            _utg = null;
            _cbSelectTower = null;
            _cbSelectBuff = null;

            BuffContainer.SetActive(false);
            TowerContainer.SetActive(false);
            // Killing old tweens here stops a repeated buff Init from stacking several glow spins.
            StopAllAnimation();
        }
        
        public void OnBtnChooseClick()
        {
            SoundManager.PlayButtonGeneral();
            // The null-conditional call means a click does nothing when the card is not in tower
            // mode.
            _cbSelectTower?.Invoke(_utg);
        }
        
        public void OnBtnInfoClick()
        {
            SoundManager.PlayButtonGeneral();
            ViewManager.TowerDetailPanelView.Show(true);
            // Opens the tower detail panel for this card's tower group, passing false.
            ViewManager.TowerDetailPanelView.Init(_utg, false);
        }

        public void OnBtnConfirmClick()
        {
            SoundManager.PlayButtonGeneral();
            _cbSelectBuff?.Invoke(_ups);
        }

        #region Tweener
        /// <summary>
        /// Created lazily so StopAllAnimation works even before any tween was added.
        /// </summary>
        private List<Tweener> TweenerList
        {
            get
            {
                if(_tweenerList == null)
                {
                    _tweenerList = new List<Tweener>();
                }
                return _tweenerList;
            }
        }

        /// <summary>
        /// Every tween is killed before the list is cleared, because the glow loops forever and
        /// would keep running otherwise.
        /// </summary>
        public void StopAllAnimation()
        {
            for(int i = 0; i < TweenerList.Count; i++)
            {
                TweenerList[i].Kill();
            }
            TweenerList.Clear();
        }
        #endregion

        #endregion
    }
}
