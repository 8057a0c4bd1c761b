/*
 * Connects the Unity lesson app to its web service. Each coroutine builds a GET URL from MainUrl
 * plus a query string, waits on a WWW request, and parses the reply as JSON with LitJson after
 * passing the text through UnicodeDecode. The result then goes to MainUI, Player or other
 * singletons, or into the static caches AppInfos, data and V_data. Session state lives in static
 * fields (isLogin, token, u_id, userid, cuid) that later requests read, so only a successful Login
 * makes the follow and collection calls send anything. Thumbnails for list items run one at a
 * time: AddLoadQueue fills three parallel queues, and Update starts the queued LoadImage only
 * while isComplete is true.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Collections.Generic;
using Torrodex;
using LitJson;


namespace Torrodex
{
	public class HTTPManager : MonoBehaviour
	{
		[SerializeField]
		private int listNum = 4;
		/// <summary>
		/// Holds the last parsed login or account reply. It is set by Login and GetPlayerInfo, and
		/// set back to null on a rejected login, an expired session or a logout.
		/// </summary>
		public static PlayerInfo playerInfo = null;
		/// <summary>
		/// School lists keyed by type. LoadData and ReloadData call Remove before Add, so
		/// refreshing a type that is already cached never throws on a duplicate key.
		/// </summary>
		public static Dictionary<int, CollegeList> AppInfos = new Dictionary<int, CollegeList>();

        /// <summary>
        /// Every request URL is MainUrl followed by a path like these and a query string built by
        /// plain concatenation.
        /// </summary>
        const string MainUrl = "http://app.vrlessons.example/";
        const string phrase = "index.php/Vr/Vlive/v_list?";
        const string loginUrl = "index.php/Vr/Vip/vr_login?";
        const string playerUrl = "index.php/Vr/Vip/vr_user?token=";
        const string exitUrl = "index.php/Api/User/vr_out_login?user_id=";

        const string schoolUrl = "index.php/Vr/Vlive/vr_school?";
        const string TeacherUrl = "index.php/Vr/Vlive/teacher_info?";
        const string FollowUrl = "index.php/Vr/Vlive/add_attention?";
        const string CancelFollowUrl = "index.php/Vr/Vlive/del_foll?";

        /// <summary>
        /// Parallel queues that are always filled together by AddLoadQueue and emptied together by
        /// Update, so the n-th data, image and text entries belong to the same list item.
        /// </summary>
        private static Queue<SchoolDetail> queueData = new Queue<SchoolDetail>();
		private static Queue<Image> queueImage = new Queue<Image>();
		private static Queue<Text> queueText = new Queue<Text>();
		/// <summary>
		/// Set in Awake and deleted recursively in OnApplicationQuit.
		/// </summary>
		private static string ImageDataPath = string.Empty;
		/// <summary>
		/// "0" marks that there is no session; GetPlayerInfo and ExitAccount reset the token to it
		/// before saving.
		/// </summary>
		public static string token = "0";
		public static bool isLogin = false;
		/// <summary>
		/// Sent as teacher_id by Follow and CancelFollow.
		/// </summary>
		public static int userid = 0;
		/// <summary>
		/// Sent as cu_id by the collection, vip and click requests.
		/// </summary>
		public static int cuid = 18;
		public Transform ToggleList;
		public static ArrayList courseClass = new ArrayList();
		/// <summary>
		/// False while a queued LoadImage is running, so Update never starts a second one at the
		/// same time.
		/// </summary>
		private bool isComplete = true;
		SchoolDetail vd;
		/// <summary>
		/// Holds at most one entry: TeacherIn and ReshTeacher clear it before adding the latest
		/// teacher.
		/// </summary>
		public static List<Teacherinfo> data = new List<Teacherinfo>();
		public static List<MyCollection> V_data = new List<MyCollection>();
		public static int u_id;
		public static string phone;
		public static int longtime;
		/// <summary>
		/// Button prefab loaded in Start and cloned once per category by LoadCourse.
		/// </summary>
		private static GameObject courseList;

		/// <summary>
		/// Assigned in Awake, so the most recently awakened component becomes Instance.
		/// </summary>
		private static HTTPManager instance;
		public static HTTPManager Instance { get { return instance; } }

		private void Awake()
		{
			instance = this;
			ImageDataPath = Application.persistentDataPath + "/ImageData/";
			if (!Directory.Exists(ImageDataPath))
			{
				Directory.CreateDirectory(ImageDataPath);
			}
		}

		/// <summary>
		/// StartCoroutine runs LoadCourse only up to its first yield, which is the web request. The
		/// Instantiate calls run in a later frame, after the next line has already loaded
		/// courseList.
		/// </summary>
		void Start() {
			StartCoroutine(LoadCourse());
			courseList = Resources.Load("Button") as GameObject;
		}

		void Update(){
			// All three counts are checked, then one item is taken from each queue, so the queues
			// stay aligned.
			if (isComplete && queueData.Count > 0 && queueImage.Count > 0 && queueText.Count > 0)
			{
				StartCoroutine(LoadImage(queueData.Dequeue(), queueImage.Dequeue(),queueText.Dequeue()));
			}

		}
		public void LoadResources() {
		}

        //获取学校列表信息
        public static IEnumerator LoadData(int type)
		{
			// Asks for the schools of one type for user u_id as a single page of up to 1000 rows.
			string url = MainUrl+ schoolUrl  + "u_id="+u_id+"&type=" + type+"&pindex=1&psize=1000";
			WWW www= new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					CollegeList data = JsonMapper.ToObject<CollegeList>(www.text.UnicodeDecode());
					// Replaces the cached list for this type, then has MainUI redraw it. On a
					// network error the cache is left as it was and the Reload button is shown.
					AppInfos.Remove(type);
					AppInfos.Add(type, data);
					MainUI.Instance.ShowCourseList(type);
				}
				else
				{
					Debug.LogError(www.error);
					MainUI.Instance.Reload.gameObject.SetActive(true);
				}
			}
			// Runs after either branch, so the request is released whether it succeeded or failed.
			www.Dispose();
		}
        //列表按钮初始化
		public IEnumerator LoadCourse()
		{
			// Fetches the category list. Each entry becomes a toggle button carrying s_id as its
			// type and s_name as its label.
			string url = MainUrl +"index.php/Vr/Vlive/type?";
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
			
					for (int i = 0; i < list.Count; i++)
					{
						GameObject cur = Instantiate(courseList, ToggleList);
						// int.Parse throws if s_id is not a whole number.
						cur.GetComponent<SchoolListItem>().type= int.Parse(list[i]["s_id"].ToString());
						cur.GetComponentInChildren<Text>().text = list[i]["s_name"].ToString();
						// Resets scale, position and rotation so each clone sits at its parent's
						// origin, whatever values the prefab carries.
						cur.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
						cur.GetComponent <RectTransform>().anchoredPosition3D =Vector3.zero;
						cur.GetComponent<RectTransform>().localRotation = Quaternion.identity;
						// Registered under the loop index, so toggle keys follow the order of the
						// reply.
						MainUI.Instance.toggles.Add(i,cur);
					}
				}
				else {
					Debug.LogError(www.error);
				}
			}
			www.Dispose();
		}
        //获取更新列表数据
		public static IEnumerator ReloadData(int type)
		{
			// Same request and cache update as LoadData, but the UI is not redrawn on success.
			string url = MainUrl + schoolUrl + "u_id=" + u_id + "&type=" + type + "&pindex=1&psize=1000";
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					CollegeList data = JsonMapper.ToObject<CollegeList>(www.text.UnicodeDecode());
					AppInfos.Remove(type);
					AppInfos.Add(type, data);
					
				}
				else
				{
					Debug.LogError(www.error);
					MainUI.Instance.Reload.gameObject.SetActive(true);
				}
			}
			www.Dispose();
		}

		/// <summary>
		/// Loads a sprite into targetImage, either from a local file or by downloading it. It
		/// touches no queue state and no isComplete flag.
		/// </summary>
		public static IEnumerator LoadImage(string path, Image targetImage)
		{
			string name = string.Empty;
			// Paths starting with "h" are used whole. For paths starting with "." the name is the
			// text between the last "/" and the last ".". For any other path it ends at the first
			// ".". Example: "./up/a/pic.jpg" gives Substring(7, 10-6-1=3) = "pic", and
			// "up/a/pic.jpg" gives Substring(5, 8-4-1=3) = "pic". The first "." must come after
			// the last "/", or the length is negative.
			if (path.StartsWith("h"))
			{
				name = path;
			}
			else if (path.StartsWith("."))
			{
				name = path.Substring(path.LastIndexOf("/") + 1, path.LastIndexOf(".") - path.LastIndexOf("/") - 1);
			}
			else {
				name = path.Substring(path.LastIndexOf("/") + 1, path.IndexOf(".") - path.LastIndexOf("/") - 1);
			}

			string filePath = name;
			// The derived name is checked as a file path exactly as it stands.
			if (File.Exists(filePath))
			{
				WWW www = new WWW("jar:file://" + filePath);
				yield return www;
				string loadImagePath = string.Empty;
				if (www.isDone)
				{
					if (www.error == null)
					{
						// A local file shorter than 8 bytes is deleted and the image is downloaded
						// instead: a full URL is used directly, anything else is put after
						// MainUrl.
						if (www.bytes.Length < 8)
						{
							File.Delete(filePath);
							if (path.StartsWith("h"))
							{
								loadImagePath = path;
							}
							else
							{
								loadImagePath = MainUrl + path;
							}
							WWW www1 = new WWW(loadImagePath);
							yield return www1;
							if (www1.isDone)
							{
								if (www1.error == null)
								{
									// LoadImageIntoTexture resizes this texture to the decoded
									// image, so the sprite rect is read from the texture
									// afterwards. For example, a 512×300 image gives a 512×300
									// sprite with its pivot at the centre.
									Texture2D texture = new Texture2D(256, 256);
									www1.LoadImageIntoTexture(texture);
									Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
									targetImage.sprite = newSprite;
									// Opaque white, so the sprite shows even if the image was
									// tinted or transparent before.
									targetImage.color = new Color(1, 1, 1, 1);

								}
								else
								{
									Debug.LogError(www1.error);
								}
							}
							www1.Dispose();
						}
						else
						{
							Texture2D texture = new Texture2D(256, 256);
							www.LoadImageIntoTexture(texture);
							Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
							targetImage.sprite = newSprite;
							targetImage.color = new Color(1, 1, 1, 1);
              
						}
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			}
			else{

				string loadImagePath = string.Empty;
				if (path.StartsWith("h"))
				{
					loadImagePath = path;
				}
				else
				{
					loadImagePath = MainUrl + path;
				}
				WWW www = new WWW(loadImagePath);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{
						Texture2D texture = new Texture2D(256, 256);
						www.LoadImageIntoTexture(texture);
						Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						targetImage.sprite = newSprite;
						targetImage.color = new Color(1, 1, 1, 1);
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			}
		}
		//显示分类图片
		IEnumerator LoadImage(SchoolDetail data, Image targetImage,Text targetText)
		{
			targetText.text = "加载中···";
			isComplete = false;
			// A null thumb becomes empty, so the StartsWith calls below never see null.
			string path = data.thumb ?? string.Empty;
            
			string name = string.Empty;
			// A name is derived only for full URLs or for paths longer than 5 characters. Example:
			// "a.png" (length 5) leaves the name empty, File.Exists("") is false, and the download
			// branch runs.
			if (path.StartsWith("h"))
			{
				name = path;
			}
			else if (path != null && path.Length> 5)
			{
				name = path.Substring(path.LastIndexOf("/") + 1, path.LastIndexOf(".") - path.LastIndexOf("/") - 1);
			}
			
			string filePath =name;
     
			if (File.Exists(filePath))
			{
				WWW www = new WWW("jar:file://" + filePath);
				yield return www;
				string loadImagePath = string.Empty;
				if (www.isDone)
				{
					if (www.error == null)
					{
						if (www.bytes.Length < 8)
						{
							File.Delete(filePath);
							if (path.StartsWith("h"))
							{
								loadImagePath = path;
							}
							else
							{
								loadImagePath = MainUrl + path;
							}
							WWW www1 = new WWW(loadImagePath);
							yield return www1;
							if (www1.isDone)
							{
								if (www1.error == null)
								{
									Texture2D texture = new Texture2D(256, 256);
									www1.LoadImageIntoTexture(texture);
									Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
									targetImage.sprite = newSprite;
									targetImage.color = new Color(1, 1, 1, 1);
                     
                      
									targetText.text = data.name;
								}
								else
								{
									Debug.LogError(www1.error);
                      
									// On a failed read the label shows the failure text instead of
									// the item name.
									targetText.text = "加载失败！";
								}
							}
							www1.Dispose();
						}
						else
						{
							Texture2D texture = new Texture2D(256, 256);
							www.LoadImageIntoTexture(texture);
							Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
							targetImage.sprite = newSprite;
							targetImage.color = new Color(1, 1, 1, 1);
                      
							targetText.text = data.name;
						}
					}
					else
					{
						Debug.LogError(www.error);
                      
						targetText.text = "加载失败！";
					}
				}
				www.Dispose();
				// Lets Update start the next queued item.
				isComplete = true;
			}
			else{

				string loadImagePath = string.Empty;
				if (path.StartsWith("h"))
				{
					loadImagePath = path;
				}
				else if (path.StartsWith("."))
				{
					string s = path.Remove(0, 1);
					loadImagePath = MainUrl + s;
				} 
				else
				{
					loadImagePath = MainUrl + path;
				}
				WWW www = new WWW(loadImagePath);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{
						Texture2D texture = new Texture2D(256, 256);
						www.LoadImageIntoTexture(texture);
						Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						targetImage.sprite = newSprite;
						targetImage.color = new Color(1, 1, 1, 1);
						targetText.text = data.name;
					}
					else
					{
						Debug.Log(www.error);
						// On a download error this branch still shows an image, a fallback sprite
						// from Resources, and the item name rather than failure text.
						Sprite newSprite =Resources.Load<Sprite>("jaizaitu@2x");
						targetImage.sprite = newSprite;
						targetText.text = data.name;
						
					}
				}
				www.Dispose();
				isComplete = true;
			}
		}
		/// <summary>
		/// Same flow as the path-based LoadImage, but a null or "0" path does nothing. For paths
		/// that are not full URLs, the name always runs up to the last ".".
		/// </summary>
		public static IEnumerator LoadImageF(string path, Image targetImage)
		{if (path != null && path != "0") {

				string name = string.Empty;
				if (path.StartsWith("h"))
				{
					name = path;
				}
				else
				{
					name = path.Substring(path.LastIndexOf("/") + 1, path.LastIndexOf(".") - path.LastIndexOf("/") - 1);
				}

				string filePath = name;
				if (File.Exists(filePath))
				{
					WWW www = new WWW("jar:file://" + filePath);
					yield return www;
					string loadImagePath = string.Empty;
					if (www.isDone)
					{
						if (www.error == null)
						{
							if (www.bytes.Length < 8)
							{
								File.Delete(filePath);
								if (path.StartsWith("h"))
								{
									loadImagePath = path;
								}
								else
								{
									loadImagePath = MainUrl + path;
								}
								WWW www1 = new WWW(loadImagePath);
								yield return www1;
								if (www1.isDone)
								{
									if (www1.error == null)
									{
										Texture2D texture = new Texture2D(256, 256);
										www1.LoadImageIntoTexture(texture);
										Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
										targetImage.sprite = newSprite;
										targetImage.color = new Color(1, 1, 1, 1);

									}
									else
									{
										Debug.LogError(www1.error);
									}
								}
								www1.Dispose();
							}
							else
							{
								Texture2D texture = new Texture2D(256, 256);
								www.LoadImageIntoTexture(texture);
								Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
								targetImage.sprite = newSprite;
								targetImage.color = new Color(1, 1, 1, 1);

							}
						}
						else
						{
							Debug.LogError(www.error);
						}
					}
					www.Dispose();
				}
				else
				{

					string loadImagePath = string.Empty;
					if (path.StartsWith("h"))
					{
						loadImagePath = path;
					}
					else
					{
						loadImagePath = MainUrl + path;
					}
					WWW www = new WWW(loadImagePath);
					yield return www;
					if (www.isDone)
					{
						if (www.error == null)
						{
							Texture2D texture = new Texture2D(256, 256);
							www.LoadImageIntoTexture(texture);
							Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
							targetImage.sprite = newSprite;
							targetImage.color = new Color(1, 1, 1, 1);
						}
						else
						{
							Debug.LogError(www.error);
						}
					}
					www.Dispose();
				}
			
		}
		}
		//加载项目单独预存读取
		public static void  AddLoadQueue(SchoolDetail data, Image targetImage, Text targetText)
		{
			queueData.Enqueue(data);
			queueImage.Enqueue(targetImage);
			queueText.Enqueue(targetText);
		}

		void OnApplicationQuit()
		{
			// Caches and queues are cleared and set to null, so nothing may enqueue after quit.
			// The image folder is then removed with everything in it.
			AppInfos.Clear();
			AppInfos = null;
			queueImage.Clear();
			queueImage = null;
			queueData.Clear();
			queueData = null;
			queueText.Clear();
			queueText = null;
			if (Directory.Exists(ImageDataPath))
			{
				Directory.Delete(ImageDataPath,true);
			}

		}
		//账户登录
		public static IEnumerator Login(string Account, string PaasWord)
		{
            
			// The password is sent as its Md5Sum hash. The account is URL-escaped.
			string passWord = PaasWord.Md5Sum();
            
			string url = MainUrl + "index.php/Api/User/phone_login?phone="+System.Uri.EscapeDataString(Account)+"&password="+passWord;
            
			WWW www = new WWW(url);
            
			yield return www;
            
			if (www.isDone)
			{
				if (www.error == null)
				{
					playerInfo = JsonMapper.ToObject<PlayerInfo>(www.text.UnicodeDecode());
					// Reply codes 0–3 and 5 each show a message and drop playerInfo. Only code 4
					// logs the user in. Any other code keeps playerInfo but leaves isLogin
					// unchanged.
					if (playerInfo.code == 0)
					{
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("请输入手机号码！");
						playerInfo = null;
					}
					else if (playerInfo.code == 1) {
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("请输入密码！");
						playerInfo = null;
					}
					else if (playerInfo.code == 2)
					{
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("请输入手机号码和密码！");
						playerInfo = null;
					}
					else if(playerInfo.code == 3)
					{
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("号码不存在，请注册！");
						playerInfo = null;
					}
					else if (playerInfo.code == 4)
					{
						// On success the session fields are set, uid and Account are stored in
						// PlayerPrefs, the theme screen gives way to the player panel, the login
						// form closes, and the token is written to disk.
						isLogin = true;
						token = playerInfo.token;
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("成功登录！");
						u_id = playerInfo.user_id;
						PlayerPrefs.SetInt("uid", playerInfo.user_id);
						PlayerPrefs.SetString("Account", Account);
						MainUI.Instance.ThemeUI.gameObject.SetActive(false);
						MainUI.Instance.Player.Show(true);
						MainUI.Instance.Login.OnClickCancel();
						SaveToken(); 
					}else if (playerInfo.code == 5)
					{
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("请输入正确的密码！");
						playerInfo = null;
					}
				}
				else
				{
					// On a network error playerInfo keeps whatever it held before.
					Debug.Log(www.error);
					MainUI.Instance.Message.Show(true);
					MainUI.Instance.Message.SetMessage("网络不稳定，验证失败！");
				}
			}
			www.Dispose();
		}

        //关注
        public static IEnumerator Follow()
        {
			// Only sends the request when logged in; otherwise it shows the please-log-in message
			// and returns without any request. The reply code is handed to FollowInfo.instance to
			// interpret.
			if (isLogin)
			{
				string url = MainUrl + FollowUrl + "user_id=" + u_id + "&teacher_id="+userid; 
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{
						
						JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
						FollowInfo.instance.code = int.Parse(list["code"].ToString());
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			}
			else 
			{
				MainUI.Instance.Message.Show(true);
				MainUI.Instance.Message.SetMessage("请先登录");
			}

        }

		//取消关注
		public static IEnumerator CancelFollow()
		{
			if (isLogin) {
				// Mirrors Follow with the cancel endpoint, and reports its code to
				// CancelFollowInfo.instance.
				string url = MainUrl + CancelFollowUrl+"user_id="+u_id+"&teacher_id="+userid; 
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{

						JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
						CancelFollowInfo.instance.code = int.Parse(list["code"].ToString());
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			}
			else {
				MainUI.Instance.Message.Show(true);
				MainUI.Instance.Message.SetMessage("请先登录");
			}

		}

		//我的关注
		public static IEnumerator MyFollow()
		{
			
				// Does not check isLogin, so it sends whatever u_id currently holds. The list is
				// cleared first and then filled with the new reply.
				string url = MainUrl +"index.php/Vr/Vlive/r_foll?user_id="+u_id+"&pindex=1&psize=1000"; 
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{
						
						MyFollowInfo list = JsonMapper.ToObject<MyFollowInfo>(www.text.UnicodeDecode());
						Player.instance.ReshMyFollowList();
						Player.instance.ShowMyFollowList(list);
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			

		}

		//老师详情
		public static IEnumerator TeacherIn(int userId) { 
			// uid is the current user and user_id is the teacher being viewed. The reply fills the
			// intro UI and resume, then replaces the single cached teacher.
			string url = MainUrl + TeacherUrl+ "uid=" +u_id+"&user_id="+userId + "&pindex=1&psize=1000";
			
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					Teacherinfo data = JsonMapper.ToObject<Teacherinfo>(www.text.UnicodeDecode());
					MainUI.Instance.TeacherIntroUI.SetFollow(data);
					MainUI.Instance.TeacherIntroUI.ShowVideoList(data);
					TeacherInfo.instance.SetTeacherResume(data);
					HTTPManager.data.Clear();
					HTTPManager.data.Add(data);
				}
				else
				{
					Debug.LogError(www.error);
				}
			}
			www.Dispose();


		}

		/// <summary>
		/// Refreshes only the cached teacher, without the intro UI. The cache is replaced before
		/// CourseVideo.intance.GetData is called.
		/// </summary>
		public static IEnumerator ReshTeacher(int userId)
		{
			

			string url = MainUrl + TeacherUrl + "uid=" + u_id + "&user_id=" + userId + "&pindex=1&psize=1000"; 
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					Teacherinfo data = JsonMapper.ToObject<Teacherinfo>(www.text.UnicodeDecode());
					HTTPManager.data.Clear();
					HTTPManager.data.Add(data);
					CourseVideo.intance.GetData();
				}
				else
				{
					Debug.LogError(www.error);
				}
			}
			www.Dispose();
		}

		//视频专辑收藏
		public static IEnumerator VideoCollection()
		{
			// Adds course cuid to the user's collection when logged in. The reply code goes to
			// Collection.instance.
			if (isLogin)
			{
				string url = MainUrl +"index.php/Vr/Vlive/collection?user_id=" + u_id + "&cu_id=" + cuid; 
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{
						JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
						Collection.instance.code = int.Parse(list["code"].ToString());
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			}
			else {
				MainUI.Instance.Message.Show(true);
				MainUI.Instance.Message.SetMessage("请先登录");
			}

		}

        //查会员
		public static IEnumerator VdCharging()
		{
			// Sends no login check and passes the reply code to CourseInfo.intance.SetTtext.
			string url = MainUrl +"index.php/Vr/Vlive/vip?user_id=" + u_id + "&cu_id=" + cuid; 
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
					CourseInfo.intance.SetTtext(int.Parse(list["code"].ToString()));
				}
				else
				{
					Debug.LogError(www.error);
				}
			}
			www.Dispose();
		}

		//取消视频收藏
		public static IEnumerator VideoCancelCollection()
		{
			// Removes course cuid from the collection when logged in. The reply code goes to
			// CancelCollection.instance.code.
			if (isLogin) {
				string url = MainUrl +"index.php/Vr/Vlive/vrdel_coll?user_id=" + u_id + "&cu_id=" + cuid;
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{

						JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
						CancelCollection.instance.code = int.Parse(list["code"].ToString());
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
			}
			else {
				MainUI.Instance.Message.Show(true);
				MainUI.Instance.Message.SetMessage("请先登录");
			}

		}

		//我的视频收藏
		public static IEnumerator MyVideoCollection()
		{
				// Redraws the player's video list from the reply and keeps it as the only entry of
				// V_data.
				string url = MainUrl +"index.php/Vr/Vlive/r_coll?user_id="+u_id+"&pindex=1&psize=1000"; 
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{
						
						MyCollection list = JsonMapper.ToObject<MyCollection>(www.text.UnicodeDecode());
						Player.instance.ReshMyVideoList();
						Player.instance.ShowMyVideoList(list);
						HTTPManager.V_data.Clear();
						HTTPManager.V_data.Add(list);
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
		}

		//获取个人账号信息
		public static IEnumerator PersonIn(string Phone)
		{
			// Looks up account details by phone, shows them through AppInfo.instance, and keeps
			// longtime in the static field.
			string url =  MainUrl+"index.php/Vr/Vlive/user_info?phone="+System.Uri.EscapeDataString(Phone); 
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					PersonalInfo list = JsonMapper.ToObject<PersonalInfo>(www.text.UnicodeDecode());
					AppInfo.instance.SetAccountInfo(list);
					longtime = list.longtime;

				}
				else
				{
					Debug.LogError(www.error);
				}
			}
			www.Dispose();

		}

		//添加单独视频点击
		public static IEnumerator AddClick()
		{
				// Reports one click on course cuid. Its reply code is stored in
				// CancelCollection.instance.Code, a different member from the code field used by
				// VideoCancelCollection.
				string url = MainUrl + "index.php/Vr/Vlive/sub_click?cu_id=" + cuid;
				WWW www = new WWW(url);
				yield return www;
				if (www.isDone)
				{
					if (www.error == null)
					{

						JsonData list = JsonMapper.ToObject(www.text.UnicodeDecode());
						CancelCollection.instance.Code = int.Parse(list["code"].ToString());
					}
					else
					{
						Debug.LogError(www.error);
					}
				}
				www.Dispose();
        }

		//获取个人账户信息
		public static IEnumerator GetPlayerInfo(string token, bool isShow)
		{
			
			string url =  MainUrl+ playerUrl + token;
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					playerInfo = JsonMapper.ToObject<PlayerInfo>(www.text.UnicodeDecode());
					// Type 0 means the session has expired: the player data is dropped and "0" is
					// saved as the token. Type 1 keeps the reply and copies the passed token into
					// it. Type 2 only reports that the account data could not be fetched.
					if (playerInfo.type == 0)
					{
						Debug.Log("登录过期，退出帐号！");
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("登录过期，退出帐号！");
						playerInfo = null;
						HTTPManager.token = "0";
						SaveToken();
					}
					else if (playerInfo.type == 1)
					{
						playerInfo.token = token;
						// isShow decides whether a valid session also opens the player panel.
						if (isShow)
						{
							MainUI.Instance.Player.Show(true);
						}
					}
					else if (playerInfo.type == 2)
					{
						Debug.Log("获取个人信息失败！");
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("获取个人信息失败！");
					}
				}
				else
				{
					Debug.Log(www.error);
					MainUI.Instance.Message.Show(true);
					MainUI.Instance.Message.SetMessage("网络不稳定，登录失败！");
				}
			}
			www.Dispose();

		}
		//退出账号
		public static IEnumerator ExitAccount(string id)
		{
			
			string url = MainUrl +exitUrl+ id;
			Debug.Log(url);
			WWW www = new WWW(url);
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					Debug.Log(www.text.UnicodeDecode());
					ExitInfo info = JsonMapper.ToObject<ExitInfo>(www.text.UnicodeDecode());
					// Code 0 only shows a failure message. Code 1 clears the login state, resets
					// the account views, restores the theme screen and saves "0" as the token.
					if (info.code == 0)
					{
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("退出失败！");
					}
					else if (info.code == 1)
					{
						isLogin = false;
						AppInfo.instance.OutAccountInfo();
						SetUp.instance.OutAccountInfo();
						MainUI.Instance.Player.Show(false);
						MainUI.Instance.ThemeUI.gameObject.SetActive(true);
						MainUI.Instance.Message.Show(true);
						MainUI.Instance.Message.SetMessage("退出成功！");
						playerInfo = null;
						token = "0";
						SaveToken();
					}
				}
				else
				{
					Debug.Log(www.error);
					MainUI.Instance.Message.Show(true);
					MainUI.Instance.Message.SetMessage("网络不稳定，退出失败！");
				}
			}
			www.Dispose();

		}

        //读取登录令牌
		public void LoadPlayerInfoMarkData()
		{
			// Looks for a saved token first. Every line is read and the last one wins, which
			// matches the single line SaveToken writes.
			FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/PlayerData.txt");
			if (fileInfo.Exists)
			{
				StreamReader streamReader = fileInfo.OpenText();
				string t_line;
				while ((t_line = streamReader.ReadLine()) != null) 
				{
					token = t_line;
				}
				streamReader.Close();
				streamReader.Dispose();
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				StartCoroutine(LoadWWWData());
			}
			else
			{
				// On other platforms, with no saved file, the streaming-assets copy is read
				// directly.
				FileInfo fileInfo1 = new FileInfo(Application.streamingAssetsPath + "/PlayerData.txt");
				StreamReader streamReader = fileInfo1.OpenText();
				string t_line;
				while ((t_line = streamReader.ReadLine()) != null)
				{
					token = t_line;
				}
				streamReader.Close();
				streamReader.Dispose();
			}
      
		}
		private IEnumerator LoadWWWData()
		{
			// Takes the file's whole text as the token, not its last line as the file-based reads
			// do.
			WWW www = new WWW(Application.streamingAssetsPath + "/PlayerData.txt");
		   
			yield return www;
			if (www.isDone)
			{
				if (www.error == null)
				{
					token =  www.text;
				}
				else { 
					Debug.LogError(www.error);
				}
			}
			www.Dispose();
		}

		/// <summary>
		/// Replaces PlayerData.txt with a file holding only the current static token and a newline.
		/// ReadLine drops the newline again when LoadPlayerInfoMarkData reads it.
		/// </summary>
		public static void SaveToken()
		{
			FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/PlayerData.txt");
			if (fileInfo.Exists)
			{
				fileInfo.Delete();
			}

			StreamWriter writer = fileInfo.CreateText();
			writer.WriteLine(token);
			writer.Close();
			writer.Dispose();
		} 
	}
}
