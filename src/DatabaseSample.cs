/*
 * Debug MonoBehaviour. Start runs one in-memory SQL round trip that logs its rows. OnGUI draws
 * language buttons and table tabs on every GUI event, then re-queries and draws the selected table
 * through OnDrawTable.
 */
using UnityEngine;
using AlsaVik;


public class DatabaseSample : MonoBehaviour
{
	/// <summary>
	/// Tab picks the table drawn by the switch in OnGUI; values 0 to 14 match the buttons, and any
	/// other value draws nothing.
	/// </summary>
	public  int     Tab;
	public  static  DatabaseSample Instance;

	public  Vector2	ItemListScrollPos       = Vector2.zero;
	/// <summary>
	/// Reset to zero whenever a tab button is pressed, so a newly chosen table opens scrolled to
	/// the top.
	/// </summary>
	public  Vector2	StringListScrollPos     = Vector2.zero;

    public  string 	TableName               = string.Empty;

	void Awake()
	{
		Instance            = this;
	}

    void	Start()
    {
        this.TestMemoryDB();
    }

    private void TestMemoryDB()
    {
        // create
        using (xDBConnection db = new xDBConnection(new xDBConnectionInfo(xDBConnection.eType.Memory)))
        {
            if (db.Connect())
            {
                // The inserts and the select run only if the CREATE statement reports success.
                if (db.NonQuery(@"CREATE TABLE IF NOT EXISTS [Messages] (ID INT, Title VARCHAR, Message VARCHAR)"))
                {
                    db.NonQuery(@"INSERT INTO Messages (ID,Title,Message) VALUES (1,'title1','메시지1');");
                    db.NonQuery(@"INSERT INTO Messages (ID,Title,Message) VALUES (2,'title2','메시지2');");

                    if (db.Query(@"SELECT * FROM Messages;"))
                    {
                        // ReadNext moves one row at a time until it returns false; the two inserts
                        // log "ID=1, Title=title1, …" and then the row for ID 2.
                        while (db.ReadNext())
                        {
                            var id = db.ReadColumnInt("ID");
                            var title = db.ReadColumnString("Title");
                            var message = db.ReadColumnString("Message");

                            Debug.Log(string.Format("ID={0}, Title={1}, Message={2}", id, title, message));
                        }
                        // The query is closed before the connection itself.
                        db.CloseQuery();
                    }
                }

                db.Close();
            }
        }
    }

    void 	OnGUI()
	{
		// Nothing is drawn until the DB singleton exists, because the language buttons and table
		// queries both depend on it.
		if(DB.Instance == null)return ;

		GUILayout.BeginHorizontal();

		// Size is the count sentinel of Language.eType, so the loop gives one button per language,
		// 0 through Arabic.
		for(byte i=0; i<(byte)Language.eType.Size; ++i)
		{
			if( GUILayout.Button( ((Language.eType)i).ToString()) )Language.Instance.Change((Language.eType)i);
		}

		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();										// Table
		if (GUILayout.Button("Item"))           {  Tab = 0; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("HeroAbility"))    {  Tab = 1; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("HeroUpgrade"))    {  Tab = 2; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("Monster"))        {  Tab = 3; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("MonsterAbility")) {  Tab = 4; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("Pet"))            {  Tab = 5; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("PetOption"))      {  Tab = 6; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("EquipAbility"))   {  Tab = 7; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("EquipOption"))    {  Tab = 8; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("EquipUpgrade"))   {  Tab = 9; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("Skill"))          {  Tab = 10; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("Probability"))    {  Tab = 11; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("StageReward"))    {  Tab = 12; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("UI"))             {  Tab = 13; StringListScrollPos = Vector2.zero; }
		if (GUILayout.Button("Story"))          {  Tab = 14; StringListScrollPos = Vector2.zero; }
		GUILayout.EndHorizontal();		

		switch(Tab)
		{
		case 0: 	this.OnDrawTable<DataBase.Item>();              break;
		case 1: 	this.OnDrawTable<DataBase.HeroAbility>();       break;
		case 2: 	this.OnDrawTable<DataBase.HeroUpgrade>();       break;
		case 3: 	this.OnDrawTable<DataBase.Monster>();           break;
		case 4: 	this.OnDrawTable<DataBase.MonsterAbility>();    break;
		case 5: 	this.OnDrawTable<DataBase.Pet>();               break;
		case 6: 	this.OnDrawTable<DataBase.PetOption>();         break;
		case 7: 	this.OnDrawTable<DataBase.EquipAbility>();      break;
		case 8: 	this.OnDrawTable<DataBase.EquipOption>();       break;
		case 9: 	this.OnDrawTable<DataBase.EquipUpgrade>();      break;
		case 10:	this.OnDrawTable<DataBase.Skill>();             break;
		case 11:	this.OnDrawTable<DataBase.Probability>();       break;
		case 12:	this.OnDrawTable<DataBase.StageReward>();       break;
		case 13:	this.OnDrawTable<DataBase.UI>();                break;
		case 14:	this.OnDrawTable<DataBase.Story>();             break;
		}
	}

	/// <summary>
	/// Uses the type name as the SQL table name, so each row type must share its table's name. The
	/// whole table is loaded again on each call.
	/// </summary>
	void 	OnDrawTable<T>()
	{
		TableName = typeof(T).Name;
		
		var dataTable   = new xDataTable<T>();
		
		if(dataTable.DBSelect(DB.Connection, string.Format("SELECT * FROM {0}",TableName), true))
		{
			StringListScrollPos = GUILayout.BeginScrollView(StringListScrollPos, GUILayout.Width(Screen.width));

            //컬럼 레이블 표기
			foreach(T row in dataTable.Rows.Values)
			{
				xDataRow    dataRow = row as xDataRow;
				
				GUILayout.BeginHorizontal();
				
				foreach(string columnName in dataRow.Keys)
				{
                    // Each cell gets an equal share of the screen width: 1080 px with 6 columns
                    // gives 180 px each.
                    GUILayout.Button(columnName, GUILayout.Width(Screen.width / dataRow.Keys.Length));
				}

				GUILayout.EndHorizontal();
				
				break;
			}

            //실제 데이터 표기
			foreach(T row in dataTable.Rows.Values)
			{
				xDataRow    dataRow = row as xDataRow;
				
				GUILayout.BeginHorizontal();
				
				foreach(string columnName in dataRow.Keys)
				{
                    GUILayout.Box(dataRow[columnName], GUILayout.Width(Screen.width / dataRow.Keys.Length));
				}
				
				GUILayout.EndHorizontal();
			}

			GUILayout.EndScrollView();
		}
	}
}
