namespace PushServer
{
	//
	// 摘要:
	//     代表为包含推播事件中相关数据的 PushEventArgs 類別處理推播事件的方法。
	//
	// 參數:
	//   sender:
	//     事件的來源。
	//
	//   e:
	//     包含事件資料的 PushEventArgs。
	public delegate void PushEventHandler(object sender, PushEventArgs e);
}
