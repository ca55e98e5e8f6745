// WebCtrlCommon: script shared by the controls. UCPager registers it and calls nothing in it.
