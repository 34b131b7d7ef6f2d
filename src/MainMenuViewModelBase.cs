/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class MainMenuViewModelBase : ViewModel {
    protected CommandWithSender<MainMenuViewModel> _StartNewGame;
    protected CommandWithSender<MainMenuViewModel> _LoadGame;
    protected CommandWithSender<MainMenuViewModel> _LoadTravelGame;
    
    public MainMenuViewModelBase(MainMenuControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public MainMenuViewModelBase() {
    }
    
    
    public override void Bind() {
        base.Bind();
    }
}
