using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class SpEventEndPanelView : BasePanelView
    {
        public Button BtnOkay;
        public void Init(UserEvent userEvent, Action cb) { }
        public void OnBtnOkayClick() { }
    }
}
