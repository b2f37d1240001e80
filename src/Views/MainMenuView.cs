using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class MainMenuView : BaseUIView
    {
        public string CurrentMenuType { get; private set; } = "HUD";
        public void Init() { }
        public void EnterTowerSetupMode() { }
        public void OnOpenEditButtonClick() { }
        public void OnCloseEditButtonClick() { }
        public void OnCloseMenuButtonClick() { }
        public void OnTutorialUpdate() { }
    }
}
