/*
 * Spawns grid elements from a template and asks for the grid layout to be refreshed on the next
 * frame, along the chosen axis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarvaFen
{
    // 网格窗口Mono：在grid下按模板创建元素，并在下一帧按布局的大小刷新grid
    public class _TALUGUIMonoGridWnd<T> : MonoBehaviour where T : _TALUGUIMonoGridItem
    {
        public LayoutGroup grid;
        public T itemTemplate;
        public GridLayoutGroup.Axis refreshAxis = GridLayoutGroup.Axis.Vertical;

        public T addItem( )
        {
            // The refresh is queued for the next frame rather than run now. A copy of an inactive
            // template is also switched on here.
            T item = Instantiate( itemTemplate, grid.transform );
            item.gameObject.SetActive( true );
            ALMonoTaskMgr.instance.addNextFrameTask( new ALUGUIWndContainerRefreshGridMonoTask( grid, refreshAxis ) );
            return item;
        }
    }
}
