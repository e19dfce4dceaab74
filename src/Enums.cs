/// <summary>
/// Enumerations of object kinds and of UI page type, mode and collider.
/// </summary>
public enum ObjectEnum { GoCtrl }

public enum UIPageType { Normal, BackGround }

public enum UIPageMode { NeedBack, NoHideBackGround }

public enum UIPageCollider { None }
