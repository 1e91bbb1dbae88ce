/*
 * Shows a five-page journal in which each page has up to four slots, one per campsite, and a slot
 * appears only once its camp is completed. A page turn calls UpdatePages, which switches each slot
 * on or off and points its UV rect at that campsite's cell in one large atlas texture. Examine
 * starts a coroutine that fades in a black backdrop and a full-size picture loaded from Resources.
 * The coroutine then waits until UnExamine raises a flag before fading both out. While it runs,
 * isExamining blocks paging and a second examine, and a tapped slot sets the static examineOffset
 * before sending Examine.
 */
using UnityEngine;
using System.Collections;

public class JournalScript : MonoBehaviour 
{
	public UILabel CurrentPageLabel;
	/// <summary>
	/// Always 1-based and kept within 1..5 by PreviousPage and NextPage.
	/// </summary>
	private int CurrentPage=1;
	public UITexture PageA;
	public UITexture PageB;
	public UITexture PageC;
	public UITexture PageD;

	public GameObject ExamineRoot;
	public GameObject BlackBG;
	public GameObject ExaminedPicture;
	/// <summary>
	/// Static so the slot scripts can set it directly; it is added to the page's base index to
	/// build the resource name.
	/// </summary>
	public static int examineOffset=0;

	public UITexture texture;


	public GameObject QA;
	public GameObject QB;
	public GameObject QC;
	public GameObject QD;

	public bool isExamining;
	/// <summary>
	/// Set by UnExamine and polled every frame by the coroutine, then cleared once read so that the
	/// next examine waits again.
	/// </summary>
	private bool unexamine;



	void Start()
	{
		// UpdateLabel is not called here, so the label keeps its scene text until the first page
		// turn.
		UpdatePages();
	}

	public void Examine(){
		if(!isExamining){
			// The guard stops a second coroutine from stacking fades on top of the first.
			StartCoroutine(ExaminingPage());
		}
	}
	public void UnExamine(){
		if(isExamining){
			// Ignored when nothing is examined, so a stray tap cannot leave the flag set and close
			// the next picture at once.
			unexamine=true;
		}
	}

	IEnumerator ExaminingPage(){
		isExamining=true;
		Debug.Log("A");
		NGUITools.SetActive(ExamineRoot,true);

		Debug.Log("B");
		// Both start fully transparent so the fades below begin from invisible.
		BlackBG.renderer.material.color = GameObjectExtensions.Transparent(Color.black);
		ExaminedPicture.renderer.material.color = GameObjectExtensions.Transparent(Color.white);
		// For example, page 2 with offset 3 gives (2-1)*4+3 = 7, which loads JournalPages/page7.
		string texName="JournalPages/page"+(((CurrentPage-1)*4)+examineOffset).ToString();
		// For one specific player name, the first picture is swapped for an alternate texture.
		if(texName=="JournalPages/page1" && PlayerInfo.Name==" TrailTester"){
			texName="JournalPages/page1corgi";
		}
		ExaminedPicture.renderer.material.mainTexture= Resources.Load(texName) as Texture2D;
		float fadeTime=0.5f;
		BlackBG.ColorTo(GameObjectExtensions.Opaque(Color.black),fadeTime,0.0f);
		yield return new WaitForSeconds(fadeTime);
		ExaminedPicture.ColorTo(GameObjectExtensions.Opaque(Color.white),fadeTime,0.0f);
		yield return new WaitForSeconds(fadeTime);

		// Keeps the picture on screen, checking the flag once per frame, until UnExamine is
		// called.
		while(!unexamine){ yield return 0;}
		unexamine=false;
		ExaminedPicture.ColorTo(GameObjectExtensions.Transparent(Color.white),fadeTime,0.0f);
		yield return new WaitForSeconds(fadeTime);
		BlackBG.ColorTo(GameObjectExtensions.Transparent(Color.black),fadeTime,0.0f);
		yield return new WaitForSeconds(fadeTime);
		// isExamining is cleared only after both fades finish, so taps during the fade-out cannot
		// start a new examine.
		ExamineRoot.SetActive(false);
		isExamining=false;

		Resources.UnloadUnusedAssets();
		yield return 0;
	}
	public void PreviousPage(){
		if(CurrentPage > 1){
			CurrentPage--;
			UpdateLabel();
			UpdatePages();
		}
	}
	public void NextPage(){
		// The limit is 5 pages because 18 campsites at four per page leave two on the last page.
		if(CurrentPage < 5){
			CurrentPage++;
			UpdateLabel();
			UpdatePages();
		}
	}

	public void UpdatePages()
	{
		bool camp1 = false;
		bool camp2 = false;
		bool camp3 = false;
		bool camp4 = false;
		// Slots C and D show on every page but the last, which holds only campsites 17 and 18.
		bool Camp4Visible = true;
		bool Camp3Visible = true;

		if(CurrentPage == 1)
		{
			camp1 = PlayerInfo.Camp1Completed;
			camp2 = PlayerInfo.Camp2Completed;
			camp3 = PlayerInfo.Camp3Completed;
			camp4 = PlayerInfo.Camp4Completed;
		}
		else if(CurrentPage == 2)
		{
			camp1 = PlayerInfo.Camp5Completed;
			camp2 = PlayerInfo.Camp6Completed;
			camp3 = PlayerInfo.Camp7Completed;
			camp4 = PlayerInfo.Camp8Completed;
		}
		else if(CurrentPage == 3)
		{
			camp1 = PlayerInfo.Camp9Completed;
			camp2 = PlayerInfo.Camp10Completed;
			camp3 = PlayerInfo.Camp11Completed;
			camp4 = PlayerInfo.Camp12Completed;
		}
		else if(CurrentPage == 4)
		{
			camp1 = PlayerInfo.Camp13Completed;
			camp2 = PlayerInfo.Camp14Completed;
			camp3 = PlayerInfo.Camp15Completed;
			camp4 = PlayerInfo.Camp16Completed;
		}
		else if(CurrentPage == 5)
		{
			camp1 = PlayerInfo.Camp17Completed;
			camp2 = PlayerInfo.Camp18Completed;
			camp3 = false;
			camp4 = false;
			Camp4Visible = false;
			Camp3Visible = false;
		}

		QC.SetActive(Camp3Visible);	
		QD.SetActive(Camp4Visible);
	
		if(camp1)
		{
			PageA.gameObject.SetActive(true);

			// For example, slot A on page 3 gives (3-1)*4+1, which is campsite 9.
			int camp = (((CurrentPage - 1) * 4) + 1);
			PageA.uvRect = GetPageRect(camp);
		}
		else
		{
			PageA.gameObject.SetActive(false);
		}
		
		if(camp2)
		{
			PageB.gameObject.SetActive(true);

			int camp = (((CurrentPage - 1) * 4) + 2);
			PageB.uvRect = GetPageRect(camp);
		}
		else
		{
			PageB.gameObject.SetActive(false);
		}
		
		if(camp3)
		{
			PageC.gameObject.SetActive(true);

			int camp = (((CurrentPage - 1) * 4) + 3);
			PageC.uvRect = GetPageRect(camp);
		}
		else
		{
			PageC.gameObject.SetActive(false);
		}
		
		if(camp4)
		{
			PageD.gameObject.SetActive(true);

			int camp = (((CurrentPage - 1) * 4) + 4);
			PageD.uvRect = GetPageRect(camp);
		}
		else
		{
			PageD.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Maps campsite 1..18 to its cell in a 3-column by 6-row atlas, filled left to right from the
	/// top row down. UV y grows upward, so the top row has y = pHeight*5. For example, campsite 5
	/// sits in column 1 of the second row, giving x ≈ 0.333 and y ≈ 0.667. Any other number returns
	/// the bottom-left cell at (0,0).
	/// </summary>
	Rect GetPageRect(int campSite)
	{
		int cs = campSite;
		float x = 0;
		float y = 0;
		
		//a page takes up 2/6ths of the width of the massive image
		float pWidth = 0.333333f;
		//a page takes up 1/6th of the height of the massive image
		float pHeight = 0.166666f;
		
		if(cs == 1)
		{
			x = 0;
			y = pHeight * 5;

		}
		else if(cs == 2)
		{
			x = pWidth * 1;
			y = pHeight * 5;

		}
		else if(cs == 3)
		{
			x = pWidth * 2;
			y = pHeight * 5;

		}
		else if(cs == 4)
		{
			x = 0;
			y = pHeight * 4;

		}
		else if(cs == 5)
		{
			x = pWidth * 1;
			y = pHeight * 4;

		}
		else if(cs == 6)
		{
			x = pWidth * 2;
			y = pHeight * 4;

		}
		else if(cs == 7)
		{
			x = 0;
			y = pHeight * 3;

		}
		else if(cs == 8)
		{
			x = pWidth * 1;
			y = pHeight * 3;

		}
		else if(cs == 9)
		{
			x = pWidth * 2;
			y = pHeight * 3;

		}
		else if(cs == 10)
		{
			x = 0;
			y = pHeight * 2;

		}
		else if(cs == 11)
		{
			x = pWidth * 1;
			y = pHeight * 2;

		}
		else if(cs == 12)
		{
			x = pWidth * 2;
			y = pHeight * 2;

		}
		else if(cs == 13)
		{
			x = 0;
			y = pHeight * 1;

		}
		else if(cs == 14)
		{
			x = pWidth * 1;
			y = pHeight * 1;

		}
		else if(cs == 15)
		{
			x = pWidth * 2;
			y = pHeight * 1;

		}
		else if(cs == 16)
		{
			x = 0;
			y = pHeight * 0;

		}
		else if(cs == 17)
		{
			x = pWidth * 1;
			y = pHeight * 0;

		}
		else if(cs == 18)
		{
			x = pWidth * 2;
			y = pHeight * 0;
		}	
		
		return new Rect(x,y, pWidth, pHeight);
	}

	public void UpdateLabel()
	{
		// Produces text such as "Page 3/5", with the total fixed at 5 to match NextPage's limit.
		CurrentPageLabel.text = "Page " + CurrentPage.ToString() + "/5";
	}
}
