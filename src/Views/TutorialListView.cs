using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class TutorialListView : BaseUIView
    {
        public void Init() { }
        public void Subscribe() { }
        public void UpdateTutorial(UserTutorial userTutorial) { }
    }
}
