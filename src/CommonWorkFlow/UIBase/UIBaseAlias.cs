// MapRoot (global namespace, `using CommonWorkFlow;`) reaches the panel manager as `UIBase.PanelManager`:
// the short name of the CommonWorkFlow.UIBase namespace, for every file of the game.
global using UIBase = CommonWorkFlow.UIBase;
