/*
 * Shows one calendar day as a sprite: a locked day shows the lock icon, an unlocked one shows a
 * star sprite picked from its star count. The day id and lock flag are kept for click handling.
 */
using UnityEngine;

public class CalendarDayPanel : dfSprite {
  public CalendarDayPanel() {
  }

  public void Setup(string dayId, bool isLocked, int starAmount) {
    DayId = dayId;
    IsLocked = isLocked;
    SpriteName = isLocked ? "calendar-day-panel-1" : "calendar-day-panel-2";
    this.Find("lockIcon").IsVisible = isLocked;
    var starIcon = this.Find<dfSprite>("starIcon");
    starIcon.IsVisible = !isLocked;
    if (!isLocked) {
      // Counts 1 to 3 pick their own star sprite; 0 and any other value fall to the empty one.
      switch (starAmount) {
        case 1:
          starIcon.SpriteName = "calendar-day-stars-1";
          break;

        case 2:
          starIcon.SpriteName = "calendar-day-stars-2";
          break;

        case 3:
          starIcon.SpriteName = "calendar-day-stars-3";
          break;

        default:
          starIcon.SpriteName = "calendar-day-stars-0";
          break;
      }
    }
  }

  public bool IsLocked { get; private set; }

  public string DayId { get; private set; }
}
