using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class EarnTowerOverlayView : BasePanelView
    {
        public Button SkipButton;
        public CanvasGroup ConfirmButton;
        public void Init(List<GachaInfo> gachaInfoList) { }
        public void Init(List<GachaInfo> gachaInfoList, bool showGachaPanel, Action cb) { }
        public void OnSkipAnimation() { }
        public void OnConfirmButtonClick() { }
    }
}
