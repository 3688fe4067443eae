using System;
using System.Windows.Forms;
using System.Drawing;
class IMAGE {
  public Bitmap bmp;
  public IMAGE(string file){
    // If loading fails, a message box is shown and bmp stays null, so View draws nothing.
    try {bmp = new Bitmap(file);
	}
	catch {MessageBox.Show("イメージが取得できません","Error");
	}
  }
  public void View(Graphics g,int x,int y){
    if (bmp != null) {
      g.DrawImage(bmp,x,y);
	}
  }
}

class Card {
  public Bitmap bmp;
  public int W,H,N;
  public Card(string file,int w,int h){
    try {bmp = new Bitmap(file);}
	catch {MessageBox.Show("イメージが取得できません", "Error"); return;
	}
	W = w;  H = h;
	// N counts frames per row. After a failed load, the early return leaves N at 0, so the frame
	// View returns without drawing.
	N = bmp.Width/w;
  }
  public void View(Graphics g,int x,int y){
    if (bmp != null) {
      g.DrawImage(bmp,x,y);
	}
  }
  public void View(Graphics g,int n,int x,int y){
    if (bmp == null || N == 0) return;
    Rectangle Mk   = new Rectangle(x,y,W,H);
	// With W=50, N=4 and n=6, the source rectangle starts at (100, H), which is column 2 of row 1.
	Rectangle Mmoto = new Rectangle(n%N*W,n/N*H,W,H);
    if (bmp != null) {
      g.DrawImage(bmp,Mk,Mmoto,GraphicsUnit.Pixel);
    }
  }
}

class form01 {
  [STAThread]
  public static void Main(){
	MyForm form = new MyForm();
    // Run blocks until the form closes.
    Application.Run(form);
  }
}
