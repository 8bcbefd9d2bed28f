using MTAutoImportManager;
using System.Windows.Forms;




namespace MTAutoImportManager
{
	/// <summary>
	/// 自动导入处理类接口
	/// </summary>
	public interface IImportManager
	{
		/// <summary>
		/// 用于报告任务进度情况到外部接口
		/// </summary>
		event ImportManagerEvent.ImportManagerEventHandler OnNotify;

		/// <summary>
		/// 执行自动导入
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		bool Execute(object args);

		/// <summary>
		/// 取消
		/// </summary>
		void Cancel();

		/// <summary>
		/// Reports whether an import is still running.
		/// </summary>
		bool IsAlive { get; }

		
	}
	
	//以下是一些通用委托的定义
	public delegate void FormExitEffectDelegate();                         //窗口退出效果的委托
	/// <summary>
	/// Lets a worker thread marshal progress updates onto the UI thread through Control.Invoke,
	/// since Windows Forms controls may only be touched by their owning thread.
	/// </summary>
	public delegate void UpdateUIControlDelegate(Control control, ImportManagerEventArgs e);   //从主线程中更新UI的组件的委托
		

}
