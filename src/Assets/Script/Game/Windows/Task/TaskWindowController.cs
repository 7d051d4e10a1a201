/*
 * Ties the task window to its type id; on Init it creates and initializes its view before running
 * the base initialization.
 */
using MiniGame.Core;
using MiniGame.Windows;


namespace Assets.Script.Game.Windows.Task
{
	public class TaskWindowController :BaseWindowController
	{
	 	public override int type
        {
            get { return WindowsType.TASK_WINDOW; }
        }
        
        public override void Init()
        {
            _view = new TaskWindowView();
            _view.Init();
            base.Init();
        }
	}
}
