/*
 * Runs a 9×9 number-place puzzle in a Windows form: it builds a random full grid, blanks cells to
 * make a puzzle, paints the board, and lets the user enter digits, candidates and colors by mouse
 * and menu. All puzzle state lives in m_t, indexed [row, column, layer], where layer 0 holds the
 * digit, layers 1–9 hold candidates and layer 10 holds the cell color, with 0 meaning a given
 * cell. The solving helpers copy one row, column or box into m_s with GetLine, work on it, and
 * write it back with SetLine, so each helper must finish with m_s before the next GetLine.
 * CreateHint builds candidates, Analyze and Pair remove them, HintCor marks singles and FIN judges
 * the grid, while Think, Chain and Super repeat these steps. Line codes are 0–8 for rows, 10–18
 * for columns, 20–28 for boxes read row by row and 30–38 for the same boxes read column by column.
 */
using System;	//プログラムの実行に必要です。
using System.Windows.Forms;	//MSのWindows用フォーム関連のクラス群です。
using System.IO;              //StreamReader関係
using System.Text;             //エンコード
using System.Drawing;
using System.Drawing.Drawing2D;

//メインフォームを作るクラス
public class MyForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Holds the full grid from makeMahoujin, or the digits of a loaded file; Anser copies it back
	/// into layer 0.
	/// </summary>
	int[,] m_b = new int[9, 9];		//回答バックアップ用
	/// <summary>
	/// A candidate keeps its digit z and a mark raises it by 10 (protected by DelHint and DelPair),
	/// 30 (chain partner), 40 (hidden single) or 50 (naked single or chain start); right-click
	/// color hints also step it by 10, so % 10 recovers z.
	/// </summary>
	int[,,] m_t = new int[9, 9, 11];	//使用中の10個の反転テーブルとヒント用
	/// <summary>
	/// Marks-stripped copy of m_t made by the Search handler; Srh restores m_t from it after every
	/// trial, so it must be filled before Search() runs.
	/// </summary>
	int[,,] m_w = new int[9, 9, 11];	//実験用
	/// <summary>
	/// Snapshot of m_t taken when test mode starts and written back when it ends.
	/// </summary>
	int[,,] m_keep = new int[9, 9, 11];	//テストモード退避用
	/// <summary>
	/// One line of nine cells with all 11 layers, filled by GetLine and shared by every line-based
	/// helper.
	/// </summary>
	int[,] m_s = new int[9, 11];		//直線取出し用
	/// <summary>
	/// First line code for HintOne; any value of 40 or more restarts it at 0.
	/// </summary>
	int m_ano = 100;

	// フィールド（データ属性）を定義
	private IMAGE m_back;   //背景倉庫
	private IMAGE m_number;  //数字ボタン倉庫
	private Card m_num;  //数字倉庫
	private Card m_mini;  //３×３の数字倉庫
	private Card m_color;	//４色カード倉庫

	//変数定義
	int m_no;	//数字
	/// <summary>
	/// When true, the painter draws candidates as mini numbers in empty cells.
	/// </summary>
	bool m_hint;	//ヒント表示フラグ
	/// <summary>
	/// When true, left clicks cycle cell color and right clicks step candidate values by 10 instead
	/// of toggling them.
	/// </summary>
	bool m_col;	//４色入力フラグ
	/// <summary>
	/// Set by FIN on a complete grid or by Reset(true, ...); the painter shows the success text
	/// once and clears it.
	/// </summary>
	bool m_OK;	//　TURE-->完成
	bool m_test;	//テスト中はTRUE 
	/// <summary>
	/// Set to 1 by Terget; the next board click stores its cell in m_pt instead of editing it.
	/// </summary>
	int m_terget;	//ターゲット入力flag

	//ランダム関数を呼び出し
	Random rand = new Random();

	//カードの位置
	Point m_pt;

	//メニュー効果のために、ここでデザイン関連の定義
	private System.Windows.Forms.MenuStrip menuStrip1;
	private System.Windows.Forms.ToolStripMenuItem fileFToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem saveSToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem loadLToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem exitXToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem newGameGToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem level1AToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem level2BToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem level3CToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem resetRToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem completeQToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem toolTToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem checkCToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem hintHToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem allPlayPToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem helpHToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem hintEditEToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem saveAllAToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem editOffOToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem hintHToolStripMenuItem1;
	private System.Windows.Forms.ToolStripMenuItem setHintSToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem preHintCToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem hintOneOToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem hintAllAToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem thinkTToolStripMenuItem1;
	private System.Windows.Forms.ToolStripMenuItem thinToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem runHintRToolStripMenuItem;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	private System.Windows.Forms.ToolStripMenuItem superSToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem testModeTToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem chengeCToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem playPToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem tergetGToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem chainHToolStripMenuItem;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
	private System.Windows.Forms.ToolStripMenuItem searchSToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem versionVToolStripMenuItem;

	//デバッグ時に以下のメソッドを適切にブレークポイントを置いたり外したりして下さい
	//debugなのでオーバーロードして例外にならないように配慮しておく

	public void Debug(string msg, int n)
	{	
		System.Console.Write("\n" + msg + n + "\n");
	}

	//デバッグ文

	public void Debug(System.Drawing.Point pt, int n)
	{
		System.Console.Write("\nPoint.Y:" + pt.Y + "  Point.X:" + pt.X 
			                 + "  NUM:"  + n +"\n");
	}

	public void Debug(int[] t)
	{
		System.Console.Write("\n");
		for (int i=0; i < t.GetLength(0); i++){
			System.Console.Write(t[i] + ", ");
		}
	}

	//デバッグ文

	public void Debug(int[,] t)
	{
		for(int x=0; x < t.GetLength(0); x++){
		for(int n=0; n < t.GetLength(1); n++){
			System.Console.Write(t[x,n]);
		}
		System.Console.Write("\n");
		};
	}
	public void Debug(int[,,] t)
	{
		for(int x=0; x < t.GetLength(0); x++){
			System.Console.Write("Line:" + x + "\n");
			for(int n=0; n < t.GetLength(1); n++){
				for(int y=0; y < t.GetLength(2); y++){
					System.Console.Write(t[x,n,y]);
		}
		System.Console.Write("\n");
		}
		};
	}
	/// <summary>
	/// Prints layer p of the table as nine rows; OR with 48 turns values 0–9 into '0'–'9', and
	/// empty then shows as '.'.
	/// </summary>
	private static void Debug(int[,,] t, int p)
	{
	System.Console.WriteLine("Table Index:" + p);
	for(int x=0; x < t.GetLength(0); x++){
	        string s = "";
		for(int n=0; n < t.GetLength(1); n++){
			s = s + (char)(t[x,n,p] | 48);
			}
		s = s.Replace('0', '.');
		System.Console.WriteLine(s);
		};
	}

	//ランダムフィールドと未使用見通し表
	int[,] restcol = new int[9,10];
	/// <summary>
	/// restcol[column, digit] and restblock[boxRow, boxCol, digit] are set to 1 for digits already
	/// placed while makeMahoujin fills rows.
	/// </summary>
	int[,,] restblock = new int[3,3,10];

	public MyForm()
	{
		InitializeComponent();
		this.Width = 600;
		this.Height = 700;

		//画像を読み込んで初期化
		m_back = new IMAGE("back.gif");
		m_number = new IMAGE("number.gif");
		m_num = new Card("num.gif", 60, 60);
		m_mini = new Card("minicor.gif", 20, 20);
		m_color = new Card("color.gif", 60, 60);
	
		//ペイントとマウスイベントを設定（Imiitをカットして Aplictaion.Run() を省略)
		this.Paint += new PaintEventHandler(this.MyHandler);
		this.MouseDown += new MouseEventHandler(this.OnMyMouseDown);

		//数字ボタンを０にリセット、回答を生成
		m_no = 0;		//０に設定(消しゴム)
		// Each cell is opened with 35% chance, so about 28 of 81 cells start empty.
		Generate(35);

		//フォームのタイトルを設定
		this.Text = "Beginer";

	}




	/* 
	イベント処理メソッドの定義
	*/
	
	private void MyHandler(object sender, PaintEventArgs e)
	{
	// Paints in order: cell color, then digit or candidates, then the background image over them,
	// then the digit buttons.
	System.Drawing.Graphics g = e.Graphics;

	//リソースが無い時は脱出
	if (m_back.bmp == null) {
		Application.Exit();
	}

	//メインのカード領域
	for (int r=0; r < 9;r++){
	for (int c=0; c < 9;c++){
		// Layer-10 values 1–6 pick color cards 0–5; given cells (0) get none.
		if (m_t[r,c,10] > 0 && m_t[r,c,10] < 7){
		m_color.View(g, m_t[r,c,10] - 1, c * 60 + 10 ,  r * 60 + 30);	//X:c*60 + 10で　Y:r*60 + 30
		}
		if (m_t[r,c,0] > 0 && m_t[r,c,0] < 10){
		    m_num.View(g, m_t[r,c,0], c * 60 + 10 ,  r * 60 + 30);	//X:c*60 + 10で　Y:r*60 + 30
		}
		// Candidate i+1 is drawn in mini slot i of a 3×3 grid of 20-pixel squares; the raw value,
		// marks included, goes to m_mini.
		if (m_hint &&  m_t[r,c,0] == 0){
		for (int i=0;i < 9;i++){
		if (m_t[r,c,i + 1] != 0){
		int wx = c*60 +10 + (i % 3) * 20;
		int wy = r * 60 + 30 + (i / 3) * 20;

		 m_mini.View(g, m_t[r,c,i + 1],  wx, wy);
		 }
				}
		}
	}//for-X
	}//for-Y

	//背景を出して
	m_back.View(g,10, 30);

	//まず数字ボタンを表示
	m_number.View(g,10, 580);

	// The text appears on one paint only, because m_OK is cleared right after drawing it.
	if (m_OK){
		using Font font  = new System.Drawing.Font(
		"ＭＳ ゴシック", 30);
		g.DrawString("完成しました！ ＼(^o^)／", font, 
		System.Drawing.Brushes.Red, new System.Drawing.PointF(30, 260));
		m_OK = false;
	}

	}//MyHandler() end

	
	private void OnMyMouseDown(object sender, MouseEventArgs e)
	{
	// Cells are 60 pixels with the board at (10,30); z is the 20-pixel mini slot 1–9. Example:
	// X=95, Y=75 gives column 1, row 0 and z = 2*3 + 1 + 1 = 8.
	int w = (e.X - 10) / 60;
	int h = (e.Y - 30) / 60;
	int z = (e.Y - 30) % 60 / 20 * 3 + (e.X - 10) % 60 / 20 + 1;

	// The digit buttons sit below y 580, and the clicked column becomes the digit index, later
	// stored as m_no+1; right of the nine buttons no digit is picked.
	if (e.Y > 580) {
		if (w < 9) { m_no = w; }
		return;
	}

	// Clicks past the ninth row or column are ignored.
	if (w > 8 || h > 8){
		return;
	}

	//	ターゲットをマークする
	if (m_terget == 1){
		// Target mode: the clicked cell becomes m_pt for the Chain command and is colored 4.
		m_pt.Y = h;	//ターゲットの座標を格納
		m_pt.X	= w;
		m_terget = 0;
		m_t[h, w, 10] = 4;
		Invalidate();
		return;
	}

	// Given cells have color 0 and cannot be edited.
	if (m_t[h,w,10] == 0){
		return;
	}

	//LEFT CLICK
	if (e.Button == MouseButtons.Left){

	//数字入力
	if (m_col == false){
		// Entering or clearing a digit drops the cell's candidates first.
		for (int i=1;i < 10;i++){
			m_t[h,w,i] = 0;
		}
	//ヒントON/OFF
		if (m_t[h,w,0] == 0){
			m_t[h,w,0] = m_no+1;
		}else{
			m_t[h,w,0] = 0;
	}
	}//終了 if (m_col)

	//四色入力
	if (m_col){
		if (m_t[h,w,10] != 0){
			// Colors cycle 1 → 2 → 3 → 4 → 1; the modulo gives 0 after 4, which is mapped back to
			// 1 so the cell stays editable.
			m_t[h,w,10] = (m_t[h,w,10] + 1) % 5;
			if (m_t[h,w,10] == 0){ m_t[h,w,10] = 1; }
		}
	}//終了 if(m_col)
	}//終了 if_LEFT


	//RIGHT CLICK

	if (e.Button == MouseButtons.Right)  {
	if (z>10){	//位置チェック
		return;
	}
	// Candidate z toggles in slot z, so slot and digit always match.
	m_hint = true;
	if (m_col == false)	{	//数字ヒント
		if (m_t[h,w,z] == 0) {
			m_t[h,w,z] = z;
		} else {
			m_t[h,w,z] = 0;
		}
	}else{
		if (m_t[h,w,0] == 0) {	//色ヒント
			// Only in empty cells, the value steps by 10 and wraps at 60: 3 → 13 → … → 53 → 3.
			m_t[h,w,z] = (m_t[h,w,z] + 10) % 60;
		}
	}//終了 if(m_col  == false)
	}//終了 if_RIGHT

	this.Invalidate();



	}//終了 OnMyMouseDown() 終わり

	///////////////////////////////////////////////////////////////////
	// ここからはメニュー関連

	private void InitializeComponent(){
		this.menuStrip1 = new System.Windows.Forms.MenuStrip();
		this.fileFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.saveSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.loadLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.saveAllAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.exitXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.newGameGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.level1AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.level2BToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.level3CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.resetRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.completeQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.toolTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.checkCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.hintHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.hintEditEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.editOffOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.allPlayPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.hintHToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
		this.setHintSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.preHintCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.hintOneOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.hintAllAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.runHintRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.thinkTToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
		this.thinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.testModeTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.chengeCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.playPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.tergetGToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.chainHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.helpHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.versionVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.superSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
		this.searchSToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
		this.menuStrip1.SuspendLayout();
		this.SuspendLayout();
		// 
		// menuStrip1
		// 
		this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileFToolStripMenuItem,
            this.newGameGToolStripMenuItem,
            this.toolTToolStripMenuItem,
            this.hintHToolStripMenuItem1,
            this.testModeTToolStripMenuItem,
            this.helpHToolStripMenuItem});
		this.menuStrip1.Location = new System.Drawing.Point(0, 0);
		this.menuStrip1.Name = "menuStrip1";
		this.menuStrip1.Size = new System.Drawing.Size(724, 33);
		this.menuStrip1.TabIndex = 0;
		this.menuStrip1.Text = "menuStrip1";
		// 
		// fileFToolStripMenuItem
		// 
		this.fileFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveSToolStripMenuItem,
            this.loadLToolStripMenuItem,
            this.saveAllAToolStripMenuItem,
            this.exitXToolStripMenuItem});
		this.fileFToolStripMenuItem.Name = "fileFToolStripMenuItem";
		this.fileFToolStripMenuItem.Size = new System.Drawing.Size(69, 29);
		this.fileFToolStripMenuItem.Text = "File(&F)";
		// 
		// saveSToolStripMenuItem
		// 
		this.saveSToolStripMenuItem.Name = "saveSToolStripMenuItem";
		this.saveSToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
		this.saveSToolStripMenuItem.Text = "Save(&S)";
		this.saveSToolStripMenuItem.Click += new System.EventHandler(this.SaveFile);
		// 
		// loadLToolStripMenuItem
		// 
		this.loadLToolStripMenuItem.Name = "loadLToolStripMenuItem";
		this.loadLToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
		this.loadLToolStripMenuItem.Text = "Load(&L)";
		this.loadLToolStripMenuItem.Click += new System.EventHandler(this.LoadFile);
		// 
		// saveAllAToolStripMenuItem
		// 
		this.saveAllAToolStripMenuItem.Name = "saveAllAToolStripMenuItem";
		this.saveAllAToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
		this.saveAllAToolStripMenuItem.Text = "SaveAll(&A)";
		this.saveAllAToolStripMenuItem.Click += new System.EventHandler(this.SaveAll);
		// 
		// exitXToolStripMenuItem
		// 
		this.exitXToolStripMenuItem.Name = "exitXToolStripMenuItem";
		this.exitXToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
		this.exitXToolStripMenuItem.Text = "Exit(&X)";
		this.exitXToolStripMenuItem.Click += new System.EventHandler(this.Exit);
		// 
		// newGameGToolStripMenuItem
		// 
		this.newGameGToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.level1AToolStripMenuItem,
            this.level2BToolStripMenuItem,
            this.level3CToolStripMenuItem,
            this.toolStripSeparator1,
            this.resetRToolStripMenuItem,
            this.completeQToolStripMenuItem});
		this.newGameGToolStripMenuItem.Name = "newGameGToolStripMenuItem";
		this.newGameGToolStripMenuItem.Size = new System.Drawing.Size(127, 29);
		this.newGameGToolStripMenuItem.Text = "NewGame(&G)";
		// 
		// level1AToolStripMenuItem
		// 
		this.level1AToolStripMenuItem.Name = "level1AToolStripMenuItem";
		this.level1AToolStripMenuItem.Size = new System.Drawing.Size(185, 30);
		this.level1AToolStripMenuItem.Text = "Level-1(&A)";
		this.level1AToolStripMenuItem.Click += new System.EventHandler(this.Level_1);
		// 
		// level2BToolStripMenuItem
		// 
		this.level2BToolStripMenuItem.Name = "level2BToolStripMenuItem";
		this.level2BToolStripMenuItem.Size = new System.Drawing.Size(185, 30);
		this.level2BToolStripMenuItem.Text = "Level-2(&B)";
		this.level2BToolStripMenuItem.Click += new System.EventHandler(this.Level_2);
		// 
		// level3CToolStripMenuItem
		// 
		this.level3CToolStripMenuItem.Name = "level3CToolStripMenuItem";
		this.level3CToolStripMenuItem.Size = new System.Drawing.Size(185, 30);
		this.level3CToolStripMenuItem.Text = "Level-3(&C)";
		this.level3CToolStripMenuItem.Click += new System.EventHandler(this.Level_3);
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
		// 
		// resetRToolStripMenuItem
		// 
		this.resetRToolStripMenuItem.Name = "resetRToolStripMenuItem";
		this.resetRToolStripMenuItem.Size = new System.Drawing.Size(185, 30);
		this.resetRToolStripMenuItem.Text = "Init(&R)";
		this.resetRToolStripMenuItem.Click += new System.EventHandler(this.Init);
		// 
		// completeQToolStripMenuItem
		// 
		this.completeQToolStripMenuItem.Name = "completeQToolStripMenuItem";
		this.completeQToolStripMenuItem.Size = new System.Drawing.Size(185, 30);
		this.completeQToolStripMenuItem.Text = "Complete(&Q)";
		this.completeQToolStripMenuItem.Click += new System.EventHandler(this.Complete);
		// 
		// toolTToolStripMenuItem
		// 
		this.toolTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkCToolStripMenuItem,
            this.hintHToolStripMenuItem,
            this.hintEditEToolStripMenuItem,
            this.editOffOToolStripMenuItem,
            this.allPlayPToolStripMenuItem});
		this.toolTToolStripMenuItem.Name = "toolTToolStripMenuItem";
		this.toolTToolStripMenuItem.Size = new System.Drawing.Size(76, 29);
		this.toolTToolStripMenuItem.Text = "Tool(&T)";
		// 
		// checkCToolStripMenuItem
		// 
		this.checkCToolStripMenuItem.Name = "checkCToolStripMenuItem";
		this.checkCToolStripMenuItem.Size = new System.Drawing.Size(183, 30);
		this.checkCToolStripMenuItem.Text = "ErrCheck(&C)";
		this.checkCToolStripMenuItem.Click += new System.EventHandler(this.Check);
		// 
		// hintHToolStripMenuItem
		// 
		this.hintHToolStripMenuItem.Name = "hintHToolStripMenuItem";
		this.hintHToolStripMenuItem.Size = new System.Drawing.Size(183, 30);
		this.hintHToolStripMenuItem.Text = "Hint(&H)";
		this.hintHToolStripMenuItem.Click += new System.EventHandler(this.Hint);
		// 
		// hintEditEToolStripMenuItem
		// 
		this.hintEditEToolStripMenuItem.Name = "hintEditEToolStripMenuItem";
		this.hintEditEToolStripMenuItem.Size = new System.Drawing.Size(183, 30);
		this.hintEditEToolStripMenuItem.Text = "ColorON(&E)";
		this.hintEditEToolStripMenuItem.Click += new System.EventHandler(this.ColorON);
		// 
		// editOffOToolStripMenuItem
		// 
		this.editOffOToolStripMenuItem.Name = "editOffOToolStripMenuItem";
		this.editOffOToolStripMenuItem.Size = new System.Drawing.Size(183, 30);
		this.editOffOToolStripMenuItem.Text = "ColorOFF(&O)";
		this.editOffOToolStripMenuItem.Click += new System.EventHandler(this.ColorOFF);
		// 
		// allPlayPToolStripMenuItem
		// 
		this.allPlayPToolStripMenuItem.Name = "allPlayPToolStripMenuItem";
		this.allPlayPToolStripMenuItem.Size = new System.Drawing.Size(183, 30);
		this.allPlayPToolStripMenuItem.Text = "Anser(&P)";
		this.allPlayPToolStripMenuItem.Click += new System.EventHandler(this.Anser);
		// 
		// hintHToolStripMenuItem1
		// 
		this.hintHToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setHintSToolStripMenuItem,
            this.preHintCToolStripMenuItem,
            this.hintOneOToolStripMenuItem,
            this.hintAllAToolStripMenuItem,
            this.toolStripSeparator2,
            this.runHintRToolStripMenuItem,
            this.thinkTToolStripMenuItem1,
            this.thinToolStripMenuItem});
		this.hintHToolStripMenuItem1.Name = "hintHToolStripMenuItem1";
		this.hintHToolStripMenuItem1.Size = new System.Drawing.Size(77, 29);
		this.hintHToolStripMenuItem1.Text = "Hint(&P)";
		// 
		// setHintSToolStripMenuItem
		// 
		this.setHintSToolStripMenuItem.Name = "setHintSToolStripMenuItem";
		this.setHintSToolStripMenuItem.Size = new System.Drawing.Size(174, 30);
		this.setHintSToolStripMenuItem.Text = "SetHint(&S)";
		this.setHintSToolStripMenuItem.Click += new System.EventHandler(this.SetHint);
		// 
		// preHintCToolStripMenuItem
		// 
		this.preHintCToolStripMenuItem.Name = "preHintCToolStripMenuItem";
		this.preHintCToolStripMenuItem.Size = new System.Drawing.Size(174, 30);
		this.preHintCToolStripMenuItem.Text = "PreHint(&C)";
		this.preHintCToolStripMenuItem.Click += new System.EventHandler(this.PreHint);
		// 
		// hintOneOToolStripMenuItem
		// 
		this.hintOneOToolStripMenuItem.Name = "hintOneOToolStripMenuItem";
		this.hintOneOToolStripMenuItem.Size = new System.Drawing.Size(174, 30);
		this.hintOneOToolStripMenuItem.Text = "HintOne(&O)";
		this.hintOneOToolStripMenuItem.Click += new System.EventHandler(this.HintOne);
		// 
		// hintAllAToolStripMenuItem
		// 
		this.hintAllAToolStripMenuItem.Name = "hintAllAToolStripMenuItem";
		this.hintAllAToolStripMenuItem.Size = new System.Drawing.Size(174, 30);
		this.hintAllAToolStripMenuItem.Text = "HintAll(&A)";
		this.hintAllAToolStripMenuItem.Click += new System.EventHandler(this.HintAll);
		// 
		// toolStripSeparator2
		// 
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size(171, 6);
		// 
		// runHintRToolStripMenuItem
		// 
		this.runHintRToolStripMenuItem.Name = "runHintRToolStripMenuItem";
		this.runHintRToolStripMenuItem.Size = new System.Drawing.Size(174, 30);
		this.runHintRToolStripMenuItem.Text = "RunHint(&R)";
		this.runHintRToolStripMenuItem.Click += new System.EventHandler(this.RunHint);
		// 
		// thinkTToolStripMenuItem1
		// 
		this.thinkTToolStripMenuItem1.Name = "thinkTToolStripMenuItem1";
		this.thinkTToolStripMenuItem1.Size = new System.Drawing.Size(174, 30);
		this.thinkTToolStripMenuItem1.Text = "Think(&T)";
		this.thinkTToolStripMenuItem1.Click += new System.EventHandler(this.Think);
		// 
		// thinToolStripMenuItem
		// 
		this.thinToolStripMenuItem.Name = "thinToolStripMenuItem";
		this.thinToolStripMenuItem.Size = new System.Drawing.Size(174, 30);
		this.thinToolStripMenuItem.Text = "Thinking(&X)";
		this.thinToolStripMenuItem.Click += new System.EventHandler(this.Thinking);
		// 
		// testModeTToolStripMenuItem
		// 
		this.testModeTToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chengeCToolStripMenuItem,
            this.playPToolStripMenuItem,
            this.toolStripSeparator3,
            this.tergetGToolStripMenuItem,
            this.chainHToolStripMenuItem,
            this.toolStripSeparator4,
            this.searchSToolStripMenuItem});
		this.testModeTToolStripMenuItem.Name = "testModeTToolStripMenuItem";
		this.testModeTToolStripMenuItem.Size = new System.Drawing.Size(120, 29);
		this.testModeTToolStripMenuItem.Text = "TestMode(&T)";
		// 
		// chengeCToolStripMenuItem
		// 
		this.chengeCToolStripMenuItem.Name = "chengeCToolStripMenuItem";
		this.chengeCToolStripMenuItem.Size = new System.Drawing.Size(165, 30);
		this.chengeCToolStripMenuItem.Text = "Chenge(&C)";
		this.chengeCToolStripMenuItem.Click += new System.EventHandler(this.Chenge);
		// 
		// playPToolStripMenuItem
		// 
		this.playPToolStripMenuItem.Name = "playPToolStripMenuItem";
		this.playPToolStripMenuItem.Size = new System.Drawing.Size(165, 30);
		this.playPToolStripMenuItem.Text = "Play(&P)";
		this.playPToolStripMenuItem.Click += new System.EventHandler(this.Play);
		// 
		// tergetGToolStripMenuItem
		// 
		this.tergetGToolStripMenuItem.Name = "tergetGToolStripMenuItem";
		this.tergetGToolStripMenuItem.Size = new System.Drawing.Size(165, 30);
		this.tergetGToolStripMenuItem.Text = "Terget(&G)";
		this.tergetGToolStripMenuItem.Click += new System.EventHandler(this.Terget);
		// 
		// chainHToolStripMenuItem
		// 
		this.chainHToolStripMenuItem.Name = "chainHToolStripMenuItem";
		this.chainHToolStripMenuItem.Size = new System.Drawing.Size(165, 30);
		this.chainHToolStripMenuItem.Text = "Chain(&H)";
		this.chainHToolStripMenuItem.Click += new System.EventHandler(this.Chain);
		// 
		// helpHToolStripMenuItem
		// 
		this.helpHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.versionVToolStripMenuItem,
            this.superSToolStripMenuItem});
		this.helpHToolStripMenuItem.Name = "helpHToolStripMenuItem";
		this.helpHToolStripMenuItem.Size = new System.Drawing.Size(84, 29);
		this.helpHToolStripMenuItem.Text = "Help(&H)";
		// 
		// versionVToolStripMenuItem
		// 
		this.versionVToolStripMenuItem.Name = "versionVToolStripMenuItem";
		this.versionVToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
		this.versionVToolStripMenuItem.Text = "Version(&V)";
		this.versionVToolStripMenuItem.Click += new System.EventHandler(this.Version);
		// 
		// superSToolStripMenuItem
		// 
		this.superSToolStripMenuItem.Name = "superSToolStripMenuItem";
		this.superSToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
		this.superSToolStripMenuItem.Text = "Super(&S)";
		this.superSToolStripMenuItem.Click += new System.EventHandler(this.Super);
		// 
		// toolStripSeparator3
		// 
		this.toolStripSeparator3.Name = "toolStripSeparator3";
		this.toolStripSeparator3.Size = new System.Drawing.Size(162, 6);
		// 
		// searchSToolStripMenuItem
		// 
		this.searchSToolStripMenuItem.Name = "searchSToolStripMenuItem";
		this.searchSToolStripMenuItem.Size = new System.Drawing.Size(165, 30);
		this.searchSToolStripMenuItem.Text = "Search(&S)";
		this.searchSToolStripMenuItem.Click += new System.EventHandler(this.Search);
		// 
		// toolStripSeparator4
		// 
		this.toolStripSeparator4.Name = "toolStripSeparator4";
		this.toolStripSeparator4.Size = new System.Drawing.Size(162, 6);
		// 
		// MyForm
		// 
		this.ClientSize = new System.Drawing.Size(724, 364);
		this.Controls.Add(this.menuStrip1);
		this.MainMenuStrip = this.menuStrip1;
		this.Name = "MyForm";
		this.menuStrip1.ResumeLayout(false);
		this.menuStrip1.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	// FILE
	private void SaveFile(object sender, System.EventArgs e){
		// Writes nine lines of digits with '.' for empty, then nine lines of layer-10 colors, one
		// character per cell.
		StreamWriter sw;

		SaveFileDialog open = new SaveFileDialog();
		open.Title = "保存するファイルを選択してください";
		open.Filter = "Number|*.num|すべてのファイル|*.*";
		open.RestoreDirectory = true;

		if (open.ShowDialog(this) == DialogResult.OK) {
		string path = open.FileName;

		//StreamWriter は UTF-8 以外の文字コードで保存する 3番目の引数を指定しない場合 UTF-8で保存される
		sw = new StreamWriter(path, false, System.Text.Encoding.GetEncoding("utf-8"));
		for (int x=0; x < 9; x++){
		   string s = "";
		   for (int y=0; y < 9; y++){
		        // Adding 48 turns 0–9 into '0'–'9'.
		        s = s + (char)(m_t[x,y,0] + 48);
		        }
		   s = s.Replace('0', '.');
		   sw.WriteLine(s);
		}

		for (int x=0; x < 9; x++){
		   string s = "";
		   for (int y=0; y < 9; y++){
			s = s + (char)(m_t[x,y,10] + 48);
			}
		   sw.WriteLine(s);
		}
		sw.Close();
		}
		open.Dispose();  //メモリに優しい
	}

	/// <summary>
	/// Reads up to three sections as SaveFile and SaveAll write them: nine digit lines, nine color
	/// lines and 81 lines of all 11 layers per cell; a missing section keeps the values set before
	/// it.
	/// </summary>
	private void LoadFile(object sender, System.EventArgs e){
		int x, y, n;
		string line = "";

		OpenFileDialog open = new OpenFileDialog();
		open.Title = "Number ファイルを選択してください";
		open.Filter = "Number|*.num|すべてのファイル|*.*";

		if (open.ShowDialog() == DialogResult.OK) {
		string path = open.FileName;

		if (!System.IO.File.Exists(path)){
			return;
		}
		this.Text = path;

		//必要に応じてバッファをクリア
		for (x = 0; x < 9; x++){
		for (y = 0; y < 9; y++){
		for (n = 0; n < 11; n++){
			m_t[x,y,n] = 0;
			}
			}
			}
		//openFileDialog1が取得したファイルを読み込む
		using StreamReader sr = new System.IO.StreamReader(path, System.Text.Encoding.GetEncoding("utf-8"));
		//内容を一行ごとに読み込む

		for (x=0; x < 9; x++){ 
		if ((line = sr.ReadLine())==null) { break; }
		// A short line leaves the rest of its row blank.
		line = line.Replace('.', '0').PadRight(9, '0');
		for (y=0; y < 9; y++)
		{
		// Masking with 15 maps '0'–'9' to 0–9; the digits also become m_b, so Anser later restores
		// the file's digits.
		m_t[x,y,0] = (int)line[y] & 15;
		m_b[x,y] = (int)line[y] & 15;
		if (m_t[x,y,0] == 0){
		// Empty cells become editable by default; the color section may override this.
		m_t[x,y,10] = 1;
		}
		}
		}//for_x

		for (x=0; x < 9;x++){
		if ((line = sr.ReadLine())==null){ break; }
		// A color line shorter than nine characters is skipped and keeps the defaults from the
		// first section.
		if (line.Length >= 9){
		for (y=0; y < 9;y++){
		m_t[x,y,10] = (int)line[y] & 15;
		}
		}
		}

		for (x=0; x < 9;x++){
		for (y=0; y < 9; y++){
		if ((line = sr.ReadLine())==null){ break; }
		if (line.Length >= 11){
		for (n=0; n < 11;n++){
		// This section includes layer 0, so its digits replace those read in the first section.
		m_t[x,y,n] = (int)line[n] & 15;
		}
		}
		}
		}

		sr.Close();
		}
		open.Dispose();	//メモリに優しい

		// Reset runs even when the dialog is cancelled, returning input modes to their defaults.
		Reset(false, false);
	} // end LoadFile

	/// <summary>
	/// Same first two sections as SaveFile, then one line per cell, row by row, with all 11 layers.
	/// </summary>
	private void SaveAll(object sender, System.EventArgs e){
		StreamWriter sw;

		SaveFileDialog open = new SaveFileDialog();
		open.Title = "保存するファイルを選択してください";
		open.Filter = "Number|*.num|すべてのファイル|*.*";
		open.RestoreDirectory = true;

		if (open.ShowDialog(this) == DialogResult.OK) {
		string path = open.FileName;

		//StreamWriter は UTF-8 以外の文字コードで保存する 3番目の引数を指定しない場合 UTF-8で保存される
		sw = new StreamWriter(path, false, System.Text.Encoding.GetEncoding("utf-8"));
		for (int x=0; x < 9; x++){
		   string s = "";
		   for (int y=0; y < 9; y++){
		        s = s + (char)(m_t[x,y,0] + 48);
		        }
		   s = s.Replace('0', '.');
		   sw.WriteLine(s);
		}

		for (int x=0; x < 9; x++){
		   string s = "";
		   for (int y=0; y < 9; y++){
			s = s + (char)(m_t[x,y,10] + 48);
			}
		   sw.WriteLine(s);
		}
		for (int x=0; x < 9; x++){
			for (int y=0; y < 9; y++){
				string s = "";
				for (int n=0; n < 11; n++){
			     	  // % 10 drops marks so each layer fits one character; a candidate marked 45
			     	  // is saved as 5.
			     	  s = s + (char)(m_t[x,y,n]%10 + 48);
			     	  }
				sw.WriteLine(s);
				}
				}
		sw.Close();
		}
		open.Dispose();  //メモリに優しい
	}
	private void Exit(object sender, System.EventArgs e){
		this.Close();
	}

	// NEW GAME
	private void Level_1(object sender, System.EventArgs e){
		// Higher levels open more cells: 40, 50 or 60 percent per cell.
		Generate(40);
		this.Text = "Level-1";
	} //Level_1 End

	private void Level_2(object sender, System.EventArgs e){
		Generate(50);
		this.Text = "Level-2";
	} //Level_2 End

	private void Level_3(object sender, System.EventArgs e){
		Generate(60);
		this.Text = "Level-3";
	} //Level_3 End

	private void Init(object sender, System.EventArgs e){
		// Clears all candidates and the digits of editable cells and resets their color to 1;
		// given cells keep their digits.
		for (int x=0; x < 9; x++){
			for (int y=0; y < 9; y++){
			for (int n=1; n < 10; n++){
			m_t[x,y,n] = 0;
			}
			if (m_t[x,y,10] != 0){
			m_t[x,y,0] = 0;
			m_t[x,y,10] = 1;
			}
			}
			}
			Reset(false, false);
	} //Init end

	private void Complete(object sender, System.EventArgs e){
		// Rebuilds candidates from the digits; on a contradiction, Error colors duplicated entries
		// 6 and clears the candidates again.
		CreateHint(m_t);
		if (FIN(m_t) == -2) {
			MessageBox.Show("失敗しました！");
			Error(m_t);
			Invalidate();
			return;
		}
		m_hint = true;
		Invalidate();
	} //Complete end

	// TOOL
	private void Check(object sender, System.EventArgs e){
		// Error clears all candidates while marking duplicates, so Check leaves no candidates
		// shown.
		Error(m_t);
		Reset(m_OK, m_test);
	} //Check end


	private void Hint(object sender, System.EventArgs e){
		CreateHint(m_t);
		Reset(false, m_test);
	} //Hint end

	private void ColorON(object sender, System.EventArgs e){
		Reset(m_OK, m_test);
		// m_col is set after Reset because Reset clears it.
		m_col = true;
	} //ColorON end

	private void ColorOFF(object sender, System.EventArgs e){
		Reset(m_OK, m_test);
	} //ColorOFF end

	private void Anser(object sender, System.EventArgs e){
		// Fills every cell from m_b and sets editable cells back to color 1; Reset(true, ...)
		// makes the painter show the success text.
		for (int row=0; row < 9; row++){
		for (int col=0; col < 9; col++){
			m_t[row, col, 0] = m_b[row, col];
			if (m_t[row,col,10] != 0){ 
			m_t[row,col,10] = 1;
			}
		}//for-X
		}//for-Y
		Reset(true, m_test);
	} //Anser end

	// HINT
	private void SetHint(object sender, System.EventArgs e){
		// Fresh candidates, then HintCor marks naked singles +50 and hidden singles +40 for
		// display; no digit is placed.
		CreateHint(m_t);
		if (FIN(m_t) == -2) {
			MessageBox.Show("矛盾があります！");
		}
		HintCor();
		Reset(false, m_test);
	} //setHint end

	private void PreHint(object sender, System.EventArgs e){
		MessageBox.Show("ヒントを引き継ぎます。ヒントを最新の状態に更新して下さい");
		// Keeps the user's current candidates and only marks singles.
		HintCor();
		Reset(false, m_test);
	} //PreHint end

	private void HintOne(object sender, System.EventArgs e){
		// m_ano walks 0, 10, 20, 30 (rows, columns, boxes, boxes by column) across calls, then starts
		// over; it outlasts this call's Reset, and other commands set it to 100, so the next call
		// after them starts at rows.
		if (m_ano >= 40) { m_ano = 0; }
		Analyze(m_ano);
		m_ano += 10;
		// Reset sets m_ano to 100, so the advanced value is saved and put back.
		int ano = m_ano;
		Reset(false, m_test);
		m_ano = ano;
	} //HintOne end

	private void HintAll(object sender, System.EventArgs e){
		MessageBox.Show("ヒントを引き継ぎます。ヒントを最新の状態に更新して下さい");
		// Runs all line eliminations on the current candidates before marking singles.
		Analyze(m_t);
		HintCor();
		Reset(false, m_test);
	} //HintAll end

	// THINK
	private void RunHint(object sender, System.EventArgs e){
		bool f; 
		int x;
		int y;
		int z;
		int n;
		int n2 = 0;
		// Each pass rebuilds candidates and places every empty cell that has exactly one; a pass
		// with no placement ends the loop.
		do{
		CreateHint(m_t);
		f = false;
		for (x=0; x < 9; x++){
		for (y=0; y < 9; y++){
		if (m_t[x, y, 0] == 0){
			n = 0; 
			for (z=1; z < 10; z++){
				if (m_t[x,y,z] != 0) { 
					n = n + 1;
					n2 = z;
				}
			}
			if (n == 1) { 
				m_t[x, y, 0] = n2;
				m_t[x, y, 10] = 1;
				f = true;
				}
			}
		}
		}
		} while (f);

		int n1;
		// FIN gives -1 for solved, -2 for a contradiction and 0 for unfinished.
		n1 = FIN(m_t);
		if (n1 == -1){
			m_OK = true;
		}else if (n1 == -2){
			MessageBox.Show("矛盾があります！");
		}else{
			m_OK = false;
		}

		Reset(m_OK, m_test);
	} //RunHint end

	private void Think(object sender, System.EventArgs e){
		// Solves by elimination from fresh candidates; Think returns -1 when done, -2 on a
		// contradiction and 0 when stuck.
		CreateHint(m_t);
		int n;
		n = Think(m_t);
		if (n == -2){
			MessageBox.Show("破綻しました！");
		}
		if (n == -1){
			m_OK = true;
		}else{
			m_OK = false;
		}
		Reset(m_OK, m_test);
	} //Think end

	private void Thinking(object sender, System.EventArgs e){
		int n;
		// Starts from the candidates as they are, so user-edited candidates steer the result.
		n = Think(m_t);
		if (n == -2){
			MessageBox.Show("破綻しました！");
		}
		if (n == -1){
			m_OK = true;
		}
		Reset(m_OK, m_test);
	} //End Thinking

	// TEST MODE
	private void Chenge(object sender, System.EventArgs e){

		// Entering test mode saves m_t to m_keep; leaving restores it, undoing every change made
		// in between.
		if (!m_test){
			//退避
		    for (int x=0; x < 9; x++){
	            for (int y=0; y < 9; y++){
                    for (int z=0; z < 11; z++){
        				m_keep[x,y,z] = m_t[x,y,z];
	               }               
                   }               
               } 
		   m_test = true;
		   MessageBox.Show("テストモードに設定します");
		}else{
			//戻す
		    for (int x=0; x < 9; x++){
	            for (int y=0; y < 9; y++){
                    for (int z=0; z < 11; z++){
        				m_t[x,y,z] = m_keep[x,y,z];
	               }               
                   }               
               } 
		   m_test = false;
		   MessageBox.Show("通常モードに戻します");
		}
		m_terget = 0;
		m_hint = true;
		Invalidate();	
	} //Chenge end

	private void Play(object sender, System.EventArgs e){
		// Think's result is replaced by FIN's, which judges the grid Think left.
		CreateHint(m_t);
		int n;
		n = Think(m_t);
		n = FIN(m_t);
		if (n == -2){
			MessageBox.Show("失敗しました！");
		}else{
			MessageBox.Show("矛盾は発見されません！");
		}
		if (n == -1){
			m_OK = true;
		}	
		Reset(m_OK, m_test);
	} //Play end

	private void Terget(object sender, System.EventArgs e){
		m_hint = true;
		m_terget = 1;
		Invalidate();
	} //Terget end

	private void Chain(object sender,System.EventArgs e){
		// m_pt is cell (0,0) until a Terget click sets it; Chain changes m_t in place.
		Chain(m_t, m_pt);
		m_t[m_pt.Y, m_pt.X, 10] = 4;
		m_hint = true;
		Invalidate();
	} //Chain end

	private void Search(object sender, System.EventArgs e){
		//退避
	    for (int x=0; x < 9; x++){
	        	for (int y=0; y < 9; y++){
			for (int z=0; z < 11; z++){
				m_w[x,y,z] = m_t[x,y,z];
			}
			for (int z=1; z < 10; z++){
				m_w[x, y, z] = m_w[x, y, z] % 10;
			}
		}
	    }

		if (Search()){
		    MessageBox.Show("チェーンが成立");
		}else{
		    MessageBox.Show("チェーンが見つかりません");
		}
		Invalidate();
	}

	private void Version(object sender, System.EventArgs e){
		MessageBox.Show("Number Place  Ver 3.1    by Taro Yamada");
	} //Version end

	private void Super(object sender, System.EventArgs e){
		// Super writes into m_t only when a branch reaches -1 or -2, so FIN checks whatever it
		// left.
		Super(0, m_t);
		if (FIN(m_t) != -1){
			MessageBox.Show("解答が見つかりません。(失敗しました)");
			Reset(false, m_test);
			return;
		}
		Reset(true, m_test);
	} //Super end

	//終わり

	/* ***********************************************************
	メソッド本体：　　
	*/

	// 新しい　チェーン用

	// チェーン

	public bool Search(){
		// For each empty cell pt and candidate n, tries each other cell in pt's row, then column,
		// then box that also holds n; Srh removes n there and propagates. The first trial that
		// removes n from pt stops the search, marking pt n+50 and the partner n+30.
		bool f;
		int n, c, r, x, y, z, w;
		Point pt = new Point();
		Point srh = new Point();

		for (x=0; x < 9; x++){
		for (y=0; y < 9; y++){
		if (m_t[x, y, 0] == 0){
		for (z=1; z < 10; z++){
		if (m_t[x,y,z] == z){
			pt.Y = x; pt.X = y; n = z;
			// The next Srh restore drops this mark; it is set again on success.
			m_t[pt.Y, pt.X, n] = n + 50;

			//チェック開始
			srh.Y = pt.Y;
			for (srh.X = 0; srh.X < 9; srh.X++){
				if (m_t[srh.Y, srh.X, n] == n && srh.X != pt.X){
					f = Srh(pt, n, srh);
					if (f){
						m_t[pt.Y, pt.X, n] = n + 50;
						m_t[srh.Y, srh.X, n] = n + 30;
					    return true;
					}
				}
			}
			srh.X = pt.X; 
			for (srh.Y = 0; srh.Y < 9; srh.Y++){
				if (m_t[srh.Y, srh.X, n] == n && srh.Y != pt.Y){
					f = Srh(pt, n, srh);
					if (f){
						m_t[pt.Y, pt.X, n] = n + 50;
						m_t[srh.Y, srh.X, n] = n + 30;
					    return true;
					}
				}
			}
		// c is the box's top row and r its left column; w walks the box row by row.
		c = pt.Y / 3 * 3;
		r = pt.X / 3 * 3;
		for (w = 0; w < 9; w++){
			srh.Y = c + w / 3;
			srh.X = r + w % 3;
			// Within the box, cells in pt's column are skipped, pt included.
			if (m_t[srh.Y, srh.X, n] == n && srh.X != pt.X){
				f = Srh(pt, n, srh);
					 if (f){
						 m_t[pt.Y, pt.X, n] = n + 50;
						 m_t[srh.Y, srh.X, n] = n + 30;
					     return true;
					 }
			}
		}
		}
		}
		}
		}
		}
		return false;
	}

	/// <summary>
	/// Removes candidate num at chk and runs Chain from pt; true only if that removed num from pt
	/// without placing num there. m_t is then restored from m_w in every case, so each trial starts
	/// from the same table.
	/// </summary>
	public bool Srh(System.Drawing.Point pt, int num, System.Drawing.Point chk){
		bool f;
		m_t[chk.Y, chk.X, num] = 0;
		f = Chain(m_t, pt);
		if (m_t[pt.Y, pt.X, num] != 0 || m_t[pt.Y, pt.X, 0] == num){ 
			f = false;
		}
		for (int x=0; x < 9; x++){
			for (int y=0; y < 9; y++){
			for (int z=0; z < 11; z++){
				m_t[x, y, z] = m_w[x, y, z];
			}
			}
			}
		return f;
	}

	// ヒント補正

	private bool HintCor(){
		// Works on m_t: strips marks, marks naked singles +50, then hidden singles +40 per row,
		// column and box, and returns true if any mark was set. Unlike HintCor(t), it neither
		// clears candidates of filled cells nor checks for contradictions.
		int[] n = new int[10];
		int x, y, z, a;
		int sgt = 0;
		bool f = false;
		bool rtn = false;


		//ヒントよりOLD HINTを消去
		for (x = 0; x < 9; x++){
		    for (y = 0; y < 9; y++){
			    for (z = 1; z < 10; z++){
				    m_t[x, y, z] = m_t[x, y, z] % 10;
				}
			}
		}

		//単独表示のヒント問題の答を補完
		sgt = 0;
		for (x=0; x < 9; x++){
		for (y=0; y < 9; y++){
		    if (m_t[x,y,0] == 0){
			    a = 0;
			    for (z=1; z < 10;z++){
				    if (m_t[x,y,z] != 0) {
						a = a + 1;
						sgt = z; 
				    }
                    }
			    if (a == 1){
				    m_t[x,y,sgt] = sgt + 50;
				    rtn = true;
                    }
            }    
		}
		}

		//残りのヒントを整理する
		//全直線を選択
		for (x=0; x < 29; x++){

		//列の場合は除外
		if (x % 10 == 9) continue;

		// Codes 0–28 with 9 and 19 skipped give the 27 rows, columns and boxes; cell order inside
		// a box does not matter for counting.
		f = false;
		//その直線のヒントをＳに取得
		GetLine(x, m_t);
		//直線内にヒントが１個の場合は確定
		//ヒントの総数を数える
		for (z = 0; z < 10; z++){
		    n[z] = 0;
		    }	
		for (y = 0; y < 9; y++) {
		    if (m_s[y,0] == 0){
			    for (z = 1; z < 10; z++) {
					if (m_s[y,z] != 0){	
						n[z] = n[z] + 1;
					}
				    }
			    }
		}
		for (z = 1; z < 10; z++) {
		    // A digit that is a candidate in only one empty cell of the line must go there.
		    // Example: if 7 appears only in cell 4 of a row, m_s[4,7] becomes 47; an already
		    // marked cell fails the == z test.
		    if (n[z] == 1) {
				for (y = 0; y < 9; y++) {
				    if (m_s[y,0] == 0 && m_s[y,z] == z) {
						m_s[y,z] = z + 40;
						f = true;
						rtn = true;
				    }
				}
			}
		}

		//もし直線にヒント確定の修正がはいりましたら
		//	直線を再学習

		if (f == true){
		 SetLine(x, m_t);
		}
		}//for_X
		return rtn;
	}

	// 詳細チェック１

	private bool Analyze(int ano){
		// Runs the line eliminations only on codes ano to ano+8 against m_t, so one call covers
		// all rows, all columns, all boxes or all transposed boxes.
		int x, y, z;
		int[,] px = new int[3, 10];
		bool rtn = false;

		//ヒントよりOLD HINTを消去 	
		for (x = 0; x < 9; x++){
		for (y = 0; y < 9; y++){
			for (z = 1; z < 10; z++){
				m_t[x, y, z] = m_t[x, y, z] % 10;
			}
		}
		}

		//
		// 詳細チェック開始，段，列，３×３の順
		//
		for (x = ano; x < ano + 9; x++){
		    GetLine(x, m_t);

		    //バッファ初期化
		    for (y = 0; y < 3; y++){
			    for (z = 0; z < 10; z++){
				    px[y, z] = 0;
				}
			}
		    //ブロックに登録
		    for (y = 0; y < 9; y++){
			    for (z = 1; z < 10; z++){
				    if (m_s[y,0] == 0){
						if (m_s[y,z] != 0){ 
							// px[segment, z] records that candidate z occurs among the line's
							// cells 0–2, 3–5 or 6–8.
							px[y / 3, z] = z;
						}
					}
				}
			}
		//つついて共通かチェック
			for (z = 1; z < 10; z++){
				// If z occurs in one segment only, that segment lies inside one crossing line, so
				// DelHint removes z from the rest of that line.
				if (px[0, z] == z && px[1, z] == 0 && px[2, z] == 0){
					if (DelHint(x, 0, z, m_t)){
						rtn = true;
					}
				}
				if (px[1, z] == z && px[0, z] == 0 && px[2, z] == 0){
					if (DelHint(x, 1, z, m_t)){
						rtn = true;
					}
				}
				if (px[2, z] == z && px[0, z] == 0 && px[1, z] == 0){
					if (DelHint(x, 2, z, m_t)){
						rtn = true;
					}
				}
			}

			//共有ペアチェック
			if (Pair(x)){
				rtn = true;
			}
		}	

		return rtn;
	}

	///////////////////////////////////////////////////////////////

	// 数限りなく　追加

	// 思考

	public int Think(int[,,] t){
		// Each round runs Analyze, lets HintCor mark singles, and places every marked candidate
		// while removing it from its row, column and box. Ends with 0 when HintCor marks nothing,
		// -1 when solved or -2 when broken.
		int n;
		int x, y, z;

		do{
		// A second Analyze lets removals from the first pass set off more.
		if (this.Analyze(t)) { this.Analyze(t); }
		n = HintCor(t);
		if (n < 1) { break; }
		for (x=0; x < 9; x++){
		for (y=0; y < 9; y++){
		for (z=1; z < 10;z++){
			// After HintCor, only marked candidates exceed 40: hidden singles are z+40 and naked
			// singles z+50.
			if (t[x,y,z] > 40){
				t[x,y,0] = z;
				for (int z1=0;z1 < 9;z1++){
					t[x,z1,z] = 0;
					}
				for (int z1=0;z1 < 9; z1++){
					t[z1,y,z] = 0;
					}
				Del33(x,y,z,t);
			}
		}
		}
		}
		} while( n > 0);
		return n;
	}

	// チェインテスト

	public bool Chain(int[,,] t, Point pt){
		// Counts pt's candidates, then runs Think's loop while checking pt each round: false if pt
		// has none left, true as soon as it has fewer than at the start, false once propagation
		// stalls, solves or breaks.
		int a = 0, x, y, f, n2;
		for (int z=1; z < 10; z++){
			if (t[pt.Y, pt.X, z] != 0){ a = a + 1; }
		}
		do{
		if (this.Analyze(t)) { this.Analyze(t); }
		n2 = 0;
		for (int z=1; z < 10; z++){
			if (t[pt.Y, pt.X, z] != 0){ n2 = n2 + 1; }
		}
		if (n2 == 0){ return false;}
		if (a > n2){ return true; }

		n2 = HintCor(t);
		for (x=0; x < 9; x++){
		for (y=0; y < 9; y++){
		for (int z=1; z < 10;z++){
			if (t[x,y,z] > 40){
				t[x,y,0] = z;
				for (f=0;f < 9;f++){
					t[x,f,z] = 0;
					}
				for (f=0;f < 9; f++){
					t[f,y,z] = 0;
					}
				Del33(x,y,z,t);
			}
		}
		}
		}
		} while( n2 > 0);
		return false;
	}

	//尻尾検索対応後ろ再帰

	public bool Super(int no, int[,,] t){
		// Recursive solver: copies t's digits into a fresh local table, propagates as Think does,
		// and on a stall guesses at cells with two or three candidates, each guess one level
		// deeper.
		int[,,] wt = new int[9,9,11];
		int x, y, a, n;
		int b1 = 0;
		int b2 = 0;

		// Nine levels means at least nine guesses in a row; the program then shuts down, once, and
		// this branch goes no deeper.
		if (no > 8){
			if (!IsDisposed){
			MessageBox.Show("再帰呼び出しが制限を超えました。");
			Application.Exit();
			}
			return false;
		    }
		// wt is local, so a failed branch leaves the caller's table unchanged except the guessed
		// digit, which the caller resets to 0.
		CreateHint(wt, t);

		do{
			if (this.Analyze(wt)) { this.Analyze(wt); }
			n = HintCor(wt);
			//ゲームオーバー；コピーして帰る
			if (n < 0){
				// Only a finished or broken state reaches m_t; layers 0–9 are copied and layer 10
				// is kept.
				for (x=0; x < 9; x++){
					for (y=0; y < 9; y++){
						for (a=0; a < 10; a++){
							m_t[x,y,a] = wt[x,y,a];
						}
					}
				}
				if (n == -2) { return false; }
				if (n == -1) { return true; }
				}
			//収束；抜ける
			if (n == 0) { break; }

			//確定が入ったので位置を求めて周囲をたたく
			for(x=0; x < 9; x++){
			for(y=0; y < 9; y++){
			for(a=1; a < 10;a++){
				if (wt[x,y,a] > 40){
				       {
				       	wt[x,y,0] = a;
				       	for (int a1=0; a1 < 9; a1++){	wt[x,a1,a] = 0; }
				       	for (int a1=0; a1 < 9; a1++){ 	wt[a1,y,a] = 0; }
			       		Del33(x,y,a,wt);
				       }
				       }
				    }
				  }
				}
		} while (true);

		//半分再帰呼出しの章

		for(x=0; x < 9; x++){
		for(y=0; y < 9; y++){
		if (wt[x,y,0] == 0){
		a = 0;
		b1 = 0;
		for(n=1; n < 10; n++){
		if (wt[x,y,n] != 0){
			a = a + 1;
			// b1 takes this cell's first candidate and b2 its last.
			if (b1 == 0) { b1 = n; }
			else{ b2 = n; }
			}
			}

		if (a == 2 || a == 3){
			wt[x,y,0] = b1;
			if (Super(no + 1, wt)) { return true; }
			wt[x,y,0] = b2;
			if (Super(no + 1, wt)) { return true; }
			wt[x,y,0] = 0;
		}
			
		}
		}
		}

		return false;
	}

	// ヒント整理（新規にヒント生成）

	public void CreateHint(int[,,] t){
		// Rebuilds candidates in place.
		CreateHint(t, t);
	}


	// overload
	public void CreateHint(int[,,] wt, int[,,] t){
		// Copies digits and colors from t, gives every empty cell all nine candidates and filled
		// cells none, then removes each placed digit from its row, column and box. With wt and t
		// the same array this works in place.
		int z;
		for (int x=0; x < 9; x++){
		for (int y=0; y < 9; y++){
			wt[x,y,0] = t[x,y,0];
			wt[x,y,10] = t[x,y,10];
			if (wt[x,y,0] != 0){
				for (z=1; z < 10; z++){
					wt[x,y,z] = 0;
					}
				}else{
				for (z=1; z < 10; z++){
					wt[x,y,z] = z;
					}
				}
				// Colors such as 4 (target) or 6 (error) go back to 1; givens stay 0.
				if (wt[x,y,10] != 0){ wt[x,y,10] = 1; }
				}
				}

				for (int x=0; x < 9; x++){
				for (int y=0; y < 9; y++){
				int z1 = wt[x,y,0];
				if (z1 != 0){
				for (z=0; z < 9; z++){
					wt[x,z,z1] = 0;
					wt[z,y,z1] = 0;
					Del33(x, y, z1, wt);
					}
				}
				}
				}
	}

	//ヒントを整理する

	public int HintCor(int[,,] t){
		// Returns -2 if any empty cell has no candidates, -1 if FIN finds the grid complete, and
		// otherwise the number of singles marked. Example: one cell with only 8 left plus a row
		// where 3 fits only one other cell gives 2.
		int[] n = new int[10];
		int x, y, z, a;
		int sgt = 0;
		int cnt = 0;

		bool h;

		//ヒントよりOLD HINTを消去
		for (x = 0; x < 9; x++){
		    for (y = 0; y < 9; y++){
				// Filled cells lose their candidates, so later counts see only empty cells.
				if (t[x,y,0] != 0){
			        for (z = 1; z < 10; z++){
				        t[x, y, z] = 0;
					}
				}else{
					for (z = 1; z < 10; z++){
						t[x, y, z] = t[x, y, z] % 10;
					}
				}
			}
		}
		
		//単独表示のヒント問題の答を補完
		cnt = 0;
		for (x=0; x < 9; x++){
		for (y=0; y < 9; y++){
		    if (t[x,y,0] == 0){
			    a = 0;
			    for (z=1; z < 10;z++){
				    if (t[x,y,z] != 0) {
						a = a + 1;
						sgt = z; 
				    }
                    }
			    if (a == 0){ return -2;}
			    if (a == 1){
				    t[x,y,sgt] = sgt + 50;
				    cnt = cnt + 1;
				    }
			    }    
			}
			}

		//残りのヒントを整理する
		//全直線を選択
		for (x=0; x < 29; x++){

		//列の場合は除外
		if (x % 10 == 9) continue;

		h = false;
		//その直線のヒントをＳに取得
		GetLine(x, t);
		//直線内にヒントが１個の場合は確定
		//ヒントの総数を数える
		for (z = 0; z < 10; z++){
		    n[z] = 0;
		    }	
		for (y = 0; y < 9; y++) {
		    if (m_s[y,0] == 0){
			    for (z = 1; z < 10; z++) {
					if (m_s[y,z] != 0){	
						n[z] = n[z] + 1;
					}
				    }
			    }
		}
		for (z = 1; z < 10; z++) {
		    if (n[z] == 1) {
				for (y = 0; y < 9; y++) {
				    if (m_s[y,0] == 0 && m_s[y,z] == z) {
						m_s[y,z] = z + 40;
						h = true;
						cnt = cnt + 1;
				    }
				}
			}
		}

		//もし直線にヒント確定の修正がはいりましたら
		//	直線を再学習
		if (h == true){
		 SetLine(x, t);
		}
		}//for_X

		// FIN runs after marking, so a complete grid returns -1 instead of the count.
		if (FIN(t) == -1) { return -1; }
		return cnt;
	}

	// 分析詳細

	public bool Analyze(int[,,] t){
		// Runs the box-line and pair eliminations on the 36 codes 0–38 (9, 19 and 29 skipped) and
		// returns true if any candidate was removed.
		int x, y, z, n;

		int[,] px = new int[3, 10];

		bool f = false;

		//
		// 詳細チェック開始，段，列，３×３の順
		//
		for (x = 0; x < 39; x++){
		if (x % 10 != 9) {
		    //ヒントよりOLD HINTを消去 	

		    for (y = 0; y < 9; y++){
			    for (z = 0; z < 9; z++){
				    for (n = 1; n < 10; n++){
					    // Marks are stripped before each line, so DelHint's +10 protection lasts
					    // only for the line being processed.
					    t[y, z, n] = t[y, z, n] % 10;
					}
				}
			}
		    GetLine(x, t);

		    //バッファ初期化
		    for (y = 0; y < 3; y++){
			    for (z = 0; z < 10; z++){
				    px[y, z] = 0;
				}
			}
		    //ブロックに登録
		    for (y = 0; y < 9; y++){
			    for (z = 1; z < 10; z++){
				    if (m_s[y,0] == 0){
						if (m_s[y,z] != 0){ 
							px[y / 3, z] = z;
						}
					}
				}
			}

		//つついて共通かチェック
			for (z = 1; z < 10; z++){
				if (px[0, z] == z && px[1, z] == 0 && px[2, z] == 0){
					if (DelHint(x, 0, z, t)){
						f = true;
					}
				}
				if (px[1, z] == z && px[0, z] == 0 && px[2, z] == 0){
					if (DelHint(x, 1, z, t)){
						f = true;
					}
				}
				if (px[2, z] == z && px[0, z] == 0 && px[1, z] == 0){
					if (DelHint(x, 2, z, t)){
						f = true;
					}
				}
			}
			//共有ペアチェック
			if (Pair(x, t)){
				f = true;
				}
			}
		}	
		return f;
	}

	// 重複処理（TEST）

	public bool Match(int mod, int[,,] t){
		return false;
	}

	// ペア

	public bool Pair(int mod, int[,,] t){
		// Finds a naked pair in the current m_s line, which GetLine(mod, t) must have just filled:
		// collects empty cells with exactly two candidates, compares the first with each later
		// one, then the second with those after it. On the first equal pair, DelPair removes both
		// digits from the line's other cells and SetLine writes the line to t.
		int[,] px = new int[9,10];
		bool rtn = false;
		int x, y, z;
		int n = 0;

		for (x = 0; x < 9; x++){
		    for (y = 0; y < 9; y++){ px[n, y] = 0; }
		    y = 0;
		    if (m_s[x,0] == 0){
			    for (z = 1; z < 10; z++){
				    if (m_s[x,z] != 0){
					    y = y + 1;
					    // Candidates are stored in rising order, so equal pairs compare field by
					    // field.
					    px[n, y] = z;
					    }
				    }
			    }
		    if (y == 2){
			    px[n, 0] = x;
			    n = n + 1;
		    }
		}
		if (n < 2){ return false; }

		//ペアを検索して指定されただけ消去する
		for (x = 1; x < n; x++){
		    if (px[0,1] == px[x,1] && px[0,2] == px[x,2]){
			rtn = rtn || DelPair(px[0, 0], px[x, 0], px[0, 1], px[0, 2]);
			SetLine(mod, t); 
			return rtn;
			}
		    }

		for (x = 2; x < n; x++){
		    if (px[1,1] == px[x,1] && px[1,2] == px[x,2]){
			rtn = rtn || DelPair(px[1,0], px[x,0], px[1,1], px[1,2]);
			SetLine(mod, t);
			return rtn;
			}
		    }
		return rtn;
	}

	//Del補助

	private bool DelHint(int ano, int p, int n, int[,,] t){
		// Marks candidate n in the current line +10 so it survives, writes the line back, then
		// clears plain n from the crossing line that holds segment p. Example: row 0, segment 1 →
		// box 21 (rows 0–2, columns 3–5).
		bool f = false;
		for (int i=0;i < 9; i++){
			if (m_s[i, n] == n) { m_s[i, n] = n + 10; }
		}
		SetLine(ano, t);
		switch(ano){
		case 0: case 1: case 2:
			if (DelLine((20 + p), n, t)){ f = true; }break;
		case 3: case 4: case 5:
			if (DelLine((23 + p), n, t)){ f = true; }break;
		case 6: case 7: case 8:
			if (DelLine((26 + p), n, t)){ f = true; }break;
		case 10: case 11: case 12:
			// Column segment p lies in box row p, so columns 0–2 map to boxes 20, 23 and 26.
			if (DelLine((20 + p * 3), n, t)){ f = true; }break;
		case 13: case 14: case 15:
			if (DelLine((21 + p * 3), n, t)){ f = true; }break;
		case 16: case 17: case 18:
			if (DelLine((22 + p * 3), n, t)){ f = true; }break;
		case 20: case 21: case 22:
			if (DelLine(p, n, t)){ f = true; }break;
		case 23: case 24: case 25:
			if (DelLine((3 + p), n, t)){ f = true; }break;
		case 26: case 27: case 28:
			if (DelLine((6 + p), n, t)){ f = true; }break;
		// Transposed boxes list cells column by column, so segment p is column (box column × 3 +
		// p).
		case 30: case 33: case 36:
			if (DelLine((10 + p), n, t)){ f = true; }break;
		case 31: case 34: case 37:
			if (DelLine((13 + p), n, t)){ f = true; }break;
		case 32: case 35: case 38:
			if (DelLine((16 + p), n, t)){ f = true; }break;
		}
		return f;
	}

	// ペア

	public bool Pair(int mod){
		// Same as Pair(mod, t), but the line is written back to m_t.
		int[,] px = new int[9,10];
		bool rtn = false;
		int x, y, z;
		int n = 0;

		for (x = 0; x < 9; x++){
		    for (y = 0; y < 9; y++){ px[n, y] = 0; }
		    y = 0;
		    if (m_s[x,0] == 0){
			    for (z = 1; z < 10; z++){
				    if (m_s[x,z] != 0){
					    y = y + 1;
					    px[n, y] = z;
					    }
				    }
			    }
		    if (y == 2){
			    px[n, 0] = x;
			    n = n + 1;
		    }
		}
		if (n < 2){ return false; }

		//ペアを検索して指定されただけ消去する
		for (x = 1; x < n; x++){
		    if (px[0,1] == px[x,1] && px[0,2] == px[x,2]){
			rtn = rtn || DelPair(px[0, 0], px[x, 0], px[0, 1], px[0, 2]);
			SetLine(mod, m_t);
			return rtn;
			}
		    }

		for (x = 2; x < n; x++){
		    if (px[1,1] == px[x,1] && px[1,2] == px[x,2]){
			rtn = rtn || DelPair(px[1,0], px[x,0], px[1,1], px[1,2]);
			SetLine(mod, m_t);
			return rtn;
			}
		    }
		return rtn;
	}

	//　ペア削除

	public bool DelPair(int ix, int ix2, int n, int m){
		// Protects the two pair cells by +10, then clears plain n and m from every other cell of
		// m_s; returns true if anything was cleared.
		bool f = false;
		m_s[ix, n] = n + 10; m_s[ix, m] = m + 10;
		m_s[ix2, n] = n + 10; m_s[ix2, m] = m + 10;
		for (int x=0; x < 9; x++){
		    if (m_s[x,n] == n){
			    m_s[x,n] = 0;
			    f = true;}
		    if (m_s[x,m] == m){
			    m_s[x,m] = 0;
			    f = true;}
		    }
		return f;  //変更したかどうかのフラグを返す
	}

	//ライン取り出し

	public void GetLine(int mod, int[,,] t){
		// Copies one line into m_s with all 11 layers. Example: code 25 is the box with rows 3–5
		// and columns 6–8, whose cell 4 is t[4,7]; code 35 reads that box column by column, so its
		// cell 1 is t[4,6]. Unknown codes leave m_s unchanged.
		int x, n, n2;

		switch (mod){
		case 0: case 1: case 2:
		case 3: case 4: case 5:
		case 6: case 7: case 8:
			n = mod;
			for (x = 0; x < 9; x++){
			    for (n2 = 0; n2 < 11; n2++){
				    m_s[x,n2] = t[n, x, n2];
				    }
			    }
			    break;
		case 10: case 11: case 12:
		case 13: case 14: case 15:
		case 16: case 17: case 18:
			n2 = (mod - 10);
			for (x = 0; x < 9; x++){
			    for (n = 0; n < 11; n++){
				    m_s[x,n] = t[x, n2, n];
				    }
			    }
			    break;
		case 20: case 21: case 22:
		case 23: case 24: case 25:
		case 26: case 27: case 28:
			n = (mod - 20) / 3 * 3;
			n2 = (mod - 20) % 3 * 3;
			for (x = 0; x < 9; x++){
			    for (int n3 = 0; n3 < 11; n3++){
				    m_s[x,n3] = t[n + x / 3, n2 + x % 3, n3];
				    }
			    }
			    break;
		case 30: case 31: case 32:
		case 33: case 34: case 35:
		case 36: case 37: case 38:
			n = (mod - 30) / 3 * 3;
			n2 = (mod - 30) % 3 * 3;
			for (x = 0; x < 9; x++){
			    for (int n3 = 0; n3 < 11; n3++){
				    m_s[x,n3] = t[n + x % 3, n2 + x / 3, n3];
				    }
			    }
			    break;
		default:
			return;
		    }
	}

	//　ライン書き込み

	public void SetLine(int mod, int[,,] t){
		// Writes layers 1–10 of m_s back; layer 0 is never written, so digits cannot change
		// through it.
		int x, n, n2;
		switch (mod){
		case 0: case 1: case 2:
		        case 3: case 4: case 5:
		case 6: case 7: case 8:
			n = mod;
			for (x = 0; x < 9; x++){
			    for (n2 = 1; n2 < 11; n2++){
				    t[n, x, n2] = m_s[x,n2];
				    }
			    }
			    break;
		case 10: case 11: case 12:
		case 13: case 14: case 15:
		case 16: case 17: case 18:
			n2 = (mod - 10);
			for (x = 0; x < 9; x++){
			    for (n = 1; n < 11; n++){
				    t[x, n2, n] = m_s[x,n];
				    }
			    }
			    break;
		case 20: case 21: case 22:
		case 23: case 24: case 25:
		case 26: case 27: case 28:
			n = (mod - 20) / 3 * 3;
			n2 = (mod - 20) % 3 * 3;
			for (x = 0; x < 9; x++){
			    for (int n3 = 1; n3 < 11; n3++){
				    t[n + x / 3, n2 + x % 3, n3] = m_s[x,n3];
				    }
			    }
			    break;
		case 30: case 31: case 32:
		case 33: case 34: case 35:
		case 36: case 37: case 38:
			n = (mod - 30) / 3 * 3;
			n2 = (mod - 30) % 3 * 3;
			for (x = 0; x < 9; x++){
			    for (int n3 = 1; n3 < 11; n3++){
				    t[n + x % 3, n2 + x / 3, n3] = m_s[x,n3];
				    }
			    }
			    break;
		default:
			return;
		    }
	}

	// ライン削除

	public bool DelLine(int mod, int n, int[,,] t){
		// Clears candidate n only where it is exactly n, so +10 protected cells survive. Handles
		// codes 0–28; other codes change nothing and return false.
		int x, n1, n2;
		bool f = false;
		switch (mod){
		case 0: case 1: case 2:
		        case 3: case 4: case 5:
		case 6: case 7: case 8:
			n1 = mod;
			for (x = 0; x < 9; x++){
			    for (n2 = 1; n2 < 10; n2++){
				    if (t[n1, x, n2] == n){
						t[n1, x, n2] = 0;
						f = true;
					}
				    }
			    }
			    break;
		case 10: case 11: case 12:
		case 13: case 14: case 15:
		case 16: case 17: case 18:
			n1 = (mod - 10);
			for (x = 0; x < 9; x++){
			    for (n2 = 1; n2 < 10; n2++){
				    if (t[x, n1, n2] == n){
						t[x, n1, n2] = 0;
						f = true;
					}
				    }
			    }
			    break;
		case 20: case 21: case 22:
		case 23: case 24: case 25:
		case 26: case 27: case 28:
			n1 = (mod - 20) / 3 * 3;
			n2 = (mod - 20) % 3 * 3;
			for (x = 0; x < 9; x++){
			    for (int n3 = 1; n3 < 10; n3++){
				    if (t[n1 + x / 3, n2 + x % 3, n3] == n){
						t[n1 + x / 3, n2 + x % 3, n3] = 0;
						f = true;
					}
				    }
			    }
			    break;
		    }
		return f;
	}

	//33テーブル削除

	public bool Del33(int y, int x, int n, int[,,] t){
		// The first argument is the row and the second the column; clears unmarked candidate n in
		// that cell's box.
		int x1, x2, y2, y1;
		bool bl = false;

		y2 = (y / 3 * 3);
		x2 = (x / 3 * 3);		
		for (y1 = 0; y1 < 3; y1++){
		for (x1 = 0; x1 < 3; x1++){
		if (t[y2+y1, x2+x1, n] == n){
			t[y2+y1, x2+x1, n] = 0;
			bl = true;
			}
			}
			}
		return bl;
	}

	//　アンマッチ表示

	public bool Error(int[,,] t){
		// Clears all candidates, resets editable colors to 1, then in each row, column and box
		// colors 6 every editable cell whose digit occurs more than once; returns true if any was
		// colored. Given cells keep color 0 even when duplicated.
		int x, n;
		int[] a = new int[10];
		bool f = false;

		//バッファ初期化
		for (x = 0; x < 9; x++){
		for (n = 0; n < 9; n++){
		    for (int n1 = 1; n1 < 10; n1++){
			t[x, n, n1] = 0;
		    }
		    if (t[x, n, 10] != 0){
			t[x, n, 10] = 1; }
		}
		}

		for (x = 0; x < 29; x++){
		if (x % 10 != 9) {
		GetLine(x, t);
		for (n = 0; n < 10; n++){ a[n] = 0; }
		// a[0] counts empty cells and is not checked.
		for (n = 0; n < 9; n++){ a[m_s[n, 0]] = a[m_s[n, 0]] + 1; }
		bool f1 = false;
		for (n = 1; n < 10; n++){
		    if (a[n] > 1){
			for (int n1 = 0; n1 < 9; n1++){
			    if (m_s[n1, 0] == n && m_s[n1, 10] != 0){
				m_s[n1, 10] = 6;
				f = true;
				f1 = true;
			    }
			}
		    }
		}
		if (f1){ SetLine(x, t); }
		}
		}
		return f;
	}

	// 終了処理

	public int FIN(int[,,] t){
		// Checks rows, columns and boxes: -2 if an empty cell has no candidates or a digit
		// repeats, 0 if any digit is missing, -1 if complete, in which case it also sets m_OK.
		// Candidate layers must be current, since empty cells are judged by them.
		int x, y;
		int[] a = new int[10];
		bool bl = false;

		for (x = 0; x < 29; x++){
		if (x % 10 != 9) {
		GetLine(x, t);

		for (y=0;y < 10; y++){
		    a[y] = 0;
		}
		for (y=0; y < 9; y++){
		    if (m_s[y,0] == 0) {
			    int z;
			    for (z=1; z < 10 && m_s[y,z] == 0; z++){
				    }
			    // z reaches 10 only when all nine candidate slots are zero.
			    if (z >= 10) { return -2;}
			     }
		    a[m_s[y,0]]++;
               }

	    for (y=1; y < 10; y++){
		    if (a[y] > 1){ return -2; }
		    if (a[y] == 0) { bl = true; }
	    }
	    }
	    }
		if (bl) { return 0; }
		m_OK = true;
		return -1;
	}

	//リセット

	public void Reset(bool ok, bool test){
		// Returns input modes to their defaults, keeps m_t, applies ok and test, and repaints.
		m_hint = true;
		m_ano = 100;
		m_no = 0;
		m_col = false;
		m_OK = ok;
		m_test = test;
		m_terget = 0;
		Invalidate();	
	}

	/// <summary>
	/// Builds a new full grid in m_b, copies it into m_t as givens with color 0, then opens each
	/// cell with rate percent chance and makes it editable.
	/// </summary>
	public void Generate(int rate){
		makeMahoujin();
		for (int x=0; x < 9; x++){
		    for (int y=0; y < 9; y++){
			    m_t[x,y,0] = m_b[x,y];
			    for (int n=1; n < 10; n++){ m_t[x,y,n] = 0; }
			    m_t[x,y,10] = 0;
			    }
		    }
		for (int x=0; x < 9; x++){
		    for (int y=0; y < 9; y++){
			    // Example: rate 50 opens about 40 of 81 cells.
			    if (rand.Next(100) < rate){
					m_t[x,y,0] = 0;
					m_t[x,y,10] = 1;
					}
			    }
			 }
		m_hint = false;
		m_col = false;
		m_ano = 100;
		m_test = false;
		Invalidate();
	}

	/// <summary>
	/// Fills m_b row by row; each row gets up to 40 random tries, and if none succeeds the whole
	/// grid restarts. Once a row is placed, its digits are recorded in restcol and restblock for
	/// later rows.
	/// </summary>
	public void makeMahoujin(){
		int n2, x, y, n1;
		bool f;

		do{
		    for (x=0;x < 9;x++){
			    for (y=0;y < 9;y++){
				    m_b[x,y] = 0;
			        }
		        }

		    for (x=0;x < 9;x++){
			    for (n1=0;n1 <10;n1++){
				    restcol[x,n1] = 0;
				}
			}

		    for (x=0;x < 3;x++){
			    for (y=0;y < 3;y++){
				    for (n1=0;n1 < 10; n1++){
				    restblock[x,y,n1] = 0;
				    }
				}
			}

		f = true;
		for (x = 0; x < 9; x++){
		    // f stays true only if all nine rows are filled.
		    f = false;
		    for (n2=0;n2 < 40; n2++){
				if (num_tryfillrow(x) != 0) {
					f = true;
					break;
				     }
				}
		    if (!f) break;
		    for (n1=0;n1 < 9;n1++){
				int n3 = m_b[x,n1];
				restcol[n1,n3] = 1;
				restblock[x/3,n1/3,n3] = 1;
				}
			}
		} while (!f);
	}

	//列の記録と２段に分けると動作が早い

	public int num_tryfillrow(int row){
		// Fills one row left to right, picking each cell's digit at random among those not yet
		// used in its column, its box or this row. Returns 0 when a cell has no choice, leaving a
		// partial row that the next try overwrites.
		int px, n1;
		int[] rd = new int[9];
		int[] px2 = new int[10];

		for (n1=1; n1 < 10; n1++){
			px2[n1] = 0;
			}
	
		for (int x=0; x < 9; x++){
			px = 0;
			for (n1=1; n1 < 10; n1++){
			if (restcol[x,n1] == 0 && 
			restblock[row / 3, x / 3, n1] == 0 && 
			px2[n1] == 0) {
				rd[px] = n1; 
				px = px + 1;
				}
				}
				if (px == 0) return 0;
				n1 = rd[rand.Next(px)];
				m_b[row,x] = n1;
				px2[n1] = 1;
				}
				return 1;
				}
		}
