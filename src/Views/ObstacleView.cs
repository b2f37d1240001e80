using System;
using System.Collections.Generic;
using MTD.Business;
using MTD.Services;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    public class ObstacleView : BaseUIView
    {
        public UserObstacle UserObstacle { get; set; }
        public bool IsDead() { return false; }
        public void TakeDamage(int damage) { }
        public void TriggerRestoreObstacle(bool animate) { }
    }
}
