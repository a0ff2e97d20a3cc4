namespace InterMsg
{
    // The shorter forms the Unity scripts call; each hands on to the written method with the values the other callers pass.
    public partial class InterClient
    {
        public void GetItemDesp(int item_id)
        {
            this.GetItemDesp(item_id, string.Empty);
        }

        public string ItemTip(InterItem item, InterItemDef item_define)
        {
            return this.ItemTip(item, item_define, null, null, false, false, false, 0, -1, -1);
        }
    }
}
