// a choice that stays on screen but can't be picked
public class UnclickableController : DefaultController {

    public override void RegisterClick() {
    }
}
