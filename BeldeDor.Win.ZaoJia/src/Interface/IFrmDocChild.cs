/*
 * Contract for child views bound to a Frm2018Document through the frmdocument property, with load,
 * unload, styling and undo/redo hooks.
 */
namespace BeldeDor.Win.ZaoJia.Interface
{
    public interface IFrmDocChild
    {
        Frm2018Document frmdocument { get; set; }
        void LoadForm();
        void UnLoadForm();
        void SetControlsStyle();
        void SetControlsFont();
        void UnDoRedoFunc(object ObjUnDoRedo);
        void GetModelList();
    }
}
