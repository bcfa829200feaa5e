/*
 * On Awake, fills a shop entry's labels from the item database. It picks a fixed item id from the
 * GameObject's name, and the gem entries use different ids depending on NetworkConnector.Market.
 * It then splits the item's Value string on '|' and reads fields by position, according to the
 * item's T1, T2 and T3 values. The price and its type are stored in m_price and m_type, and the
 * text goes into the label under Position_Button/ButtonDefault/Label.
 */
using UnityEngine;
using System.Xml.Serialization;

public class cItemPrice : MonoBehaviour
{
	public string m_type;
	public int m_price;
	public bool isSale;

	void Awake()
	{
		// Without a database instance, no fields or labels are set.
		if( DB.Instance == null ) return;
		DataBase.Item ii = null;

		//printf 남겨줘
		if( transform.name == "Item-Equip-premium" ) {
			ii = DB.Instance.GetItem_data( 602010201 );
		}
		else if( transform.name == "Item-Equip-normal" ) {
			ii = DB.Instance.GetItem_data( 602010101 );
		}
		else if( transform.name == "Item-Pet-premium" ) {
			ii = DB.Instance.GetItem_data( 603010201 );
		}
		else if( transform.name == "Item-Pet-normal" ) {
			ii = DB.Instance.GetItem_data( 603010101 );
		}
		else if( transform.name == "Item-Gold-01" ) {
			ii = DB.Instance.GetItem_data( 502010401 );
		}
		else if( transform.name == "Item-Gold-02" ) {
			ii = DB.Instance.GetItem_data( 502010301 );
		}
		else if( transform.name == "Item-Gold-03" ) {
			ii = DB.Instance.GetItem_data( 502010201 );
		}
		else if( transform.name == "Item-Gold-04" ) {
			ii = DB.Instance.GetItem_data( 502010101 );
		}
		else if( transform.name == "Item-Stone-01" ) {
			ii = DB.Instance.GetItem_data( 503010501 );
		}
		else if( transform.name == "Item-Stone-02" ) {
			ii = DB.Instance.GetItem_data( 503010401 );
		}
		else if( transform.name == "Item-Stone-03" ) {
			ii = DB.Instance.GetItem_data( 503010301 );
		}
		else if( transform.name == "Item-Stone-04" ) {
			ii = DB.Instance.GetItem_data( 503010201 );
		}
		else if( transform.name == "Item-Stone-05" ) {
			ii = DB.Instance.GetItem_data( 503010101 );
		}
		else if( transform.name == "Item-Gem-01" ) {
			// The gem entries choose between two ids depending on the market string.
			if(NetworkConnector.Market == "Naver") {
				ii = DB.Instance.GetItem_data( 501020501 );
			} else {
				ii = DB.Instance.GetItem_data( 501010501 );
			}
		}
		else if( transform.name == "Item-Gem-02" ) {
			if(NetworkConnector.Market == "Naver") {
				ii = DB.Instance.GetItem_data( 501020401 );
			} else {
				ii = DB.Instance.GetItem_data( 501010401 );
			}
		}
		else if( transform.name == "Item-Gem-03" ) {
			if(NetworkConnector.Market == "Naver") {
				ii = DB.Instance.GetItem_data( 501020301 );
			} else {
				ii = DB.Instance.GetItem_data( 501010301 );
			}
		}
		else if( transform.name == "Item-Gem-04" ) {
			if(NetworkConnector.Market == "Naver") {
				ii = DB.Instance.GetItem_data( 501020201 );
			} else {
				ii = DB.Instance.GetItem_data( 501010201 );
			}
		}
		else if( transform.name == "Item-Gem-05" ) {
			if(NetworkConnector.Market == "Naver") {
				ii = DB.Instance.GetItem_data( 501020101 );
			} else {
				ii = DB.Instance.GetItem_data( 501010101 );
			}
		}
		// A name matching none of the branches leaves ii null, so nothing is changed.
		if( ii != null ) {
			Transform t = Telrolin.FindTransform(transform, new string[]{"Position_Button","ButtonDefault","Label"});
			string[] sep = new string[] { "|" };
			// Fields are indexed from 0 after splitting on '|'.
			string[] prserString = ii.Value.Value.Split( sep, System.StringSplitOptions.None );
			Telrolin.LOOG( "", ii.Name, ii.Value );
			// 골드
			if( ii.T1.Value == 6 ) {
				// When T1 is 6, the price is field 3 and its type is field 2.
				m_price = int.Parse(prserString[3]);
				t.GetComponent<UILabel>().text = m_price.ToString();
				m_type = prserString[2];
			}
			// 잼
			else if( ii.T1.Value == 5 && (ii.T2.Value != 1) ) {
				// When T1 is 5 and T2 is not 1, the price is field 6 and its type is field 5.
				m_price = int.Parse(prserString[6]);
				t.GetComponent<UILabel>().text = m_price.ToString();
				m_type = prserString[5];
			}
			// 상품- 골드종류 : "마석, 스킬룬, 아이템강화석", 수량 : 10 같이 날가줌
			else {
				// For other items the label shows field 6 and field 7; field 6 is shown as it is
				// when T3 is 1, otherwise it is parsed and formatted with group separators
				// ("{0:N0}" turns 10000 into "10,000" under a comma-grouping culture).
				if( ii.T3.Value == 1 ) {
					t.GetComponent<UILabel>().text = prserString[6] + " " + prserString[7];
				}
				else {
					t.GetComponent<UILabel>().text = string.Format( "{0:N0}", int.Parse( prserString[6] ) ) + " " + prserString[7];
				}
				m_type = prserString[5];
				// Field 4 is shown as a quantity followed by " EA" in the description label.
				Telrolin.Find_UILabel(transform, new string[]{"Label_ItemDescription"}).text = string.Format( "{0:N0}", int.Parse( prserString[4] ) ) + " EA";
			}
		}
	}
}
