// このゲームの対戦GUI
public class ManageMatchGui : FWManageMatchGui
{
}
