/*
 * Builds the editor's command icons, totals the command program's size in bytes, and removes the
 * parameter and button controls that are created at run time. Drop_Image_Create walks the command
 * slots of the routine selected by Access_Routine. For each named command it makes a white
 * PictureBox at the stored x and y, calls Zukei_Output, tints two command kinds from their
 * comma-separated Para, wires mouse, click and drag-drop handlers, and adds the box to the control
 * named DropPanel. Get_Total_Byte_Count adds up Get_Command_Byte over every routine and slot. The
 * two Dispose methods find controls by name anywhere in the form's control tree.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SF20 {
    public partial class Fro : Form {

	    // 各アイコンの描画
	    private void Drop_Image_Create() {
		    for( int u=0; u<Max_Command_No; u++ ) {
				// Slots whose Command_Name is null or empty are skipped, so their Drop_Image
				// entries are not reassigned here.
				if( string.IsNullOrEmpty(Com_Info[Access_Routine,u].Command_Name) == false ) {
					Drop_Image[u] = new PictureBox();
					Drop_Image[u].Size = new Size( graphic_width, graphic_height );
					Drop_Image[u].Location = new Point( Com_Info[Access_Routine,u].x, Com_Info[Access_Routine,u].y );
					Drop_Image[u].Name = "Drop_Image" + u;
					Drop_Image[u].BackColor = Color.White;

					// Zukei_Output runs before the colour overrides below and before the box has
					// been added to DropPanel.
					Zukei_Output( u );

    				Control[] control;
				    // For full_time, Para fields 1 to 3 are used as red, green and blue. For
				    // example, "x,0,0,0" gives gray 128,128,128 and "x,255,0,0" gives red. Para
				    // needs at least four fields that parse as integers in 0..255, or the
				    // indexing, int.Parse or FromArgb throws.
				    if( Com_Info[Access_Routine,u].Command_Name == "full_time" ) {
					    string[] spl = Com_Info[Access_Routine,u].Para.Split(',');
						if( ((spl[1] == "0") && (spl[2] == "0")) && (spl[3] == "0") ) {
			        		Drop_Image[u].BackColor = Color.FromArgb(128,128,128);
						} else {
				        	Drop_Image[u].BackColor = Color.FromArgb(int.Parse(spl[1]),int.Parse(spl[2]),int.Parse(spl[3]));
						}
				    }
				    if( Com_Info[Access_Routine,u].Command_Name == "full_conti" ) {
						string[] spl = Com_Info[Access_Routine,u].Para.Split(',');
						// For full_conti, a first field of "1" gives gray. Any other value takes
						// the colour that MyFunction.Get_ColorName returns for field 1.
						if( spl[0] == "1" ) {
		    	    	    Drop_Image[u].BackColor = Color.FromArgb(128,128,128);
						} else {
	    		    	    Drop_Image[u].BackColor = MyFunction.Get_ColorName( spl[1] );
						}
				    }

					Drop_Image[u].ContextMenuStrip = contextMenuStrip1;
					Drop_Image[u].MouseDown += new MouseEventHandler( Drop_ImageMouseDown );
					Drop_Image[u].MouseMove += new MouseEventHandler( Drop_ImageMouseMove );
					Drop_Image[u].MouseUp += new MouseEventHandler( Drop_ImageMouseUp );
					Drop_Image[u].Click += new System.EventHandler( Drop_Image_Click );
					Drop_Image[u].DragEnter += new DragEventHandler( DropPanel_DragEnter );
					Drop_Image[u].DragDrop += new DragEventHandler( Drop_ImageDragDrop );
					Drop_Image[u].AllowDrop = true;

					// Searching with true looks inside nested containers. If no DropPanel exists,
					// the box is set up but never shown.
					control = this.Controls.Find( "DropPanel", true );
					if( control.Length>0 ) {
						control[0].Controls.Add( Drop_Image[u] );
						// BringToFront puts the new icon above the icons already in the panel.
						Drop_Image[u].BringToFront();
					}
				}
		    }
	    }

    	// 総バイト数割り出し
    	private int Get_Total_Byte_Count() {
        	int total_byte_count = 0;
			// Every routine is counted, not only Access_Routine. For example, two routines holding
			// "end" and "routine" give 1 + 3 = 4.
			for( int u=0; u<Max_Routine ; u++ ) {
    	    	for( int t=0; t<Max_Command_No; t++ ) {
    	        	if( string.IsNullOrEmpty(Com_Info[u,t].Command_Name) == false ) {
    	            	total_byte_count += Get_Command_Byte( Com_Info[u,t].Command_Name, Com_Info[u,t].Para );
    	        	}
    	    	}
			}
        	return total_byte_count;
    	}


    	// それぞれのコマンドが何バイトか返す
    	private int Get_Command_Byte( string comname, string para ) {
        	// Para must not be null. Split always returns at least one element, so spl[0] is
        	// always available. The size usually depends on the command name plus its first field.
        	// For example, timer "5" gives 5, timer "3" gives 4, and timer "1" gives 3.
        	string[] spl = para.Split(',');

	        if( comname == "full_time" ) {
                if( spl[0] == "0" ) {
    	        	return 6;
    	        } else {
	    	        return 5;
	    	    }
        	} else if( comname == "full_conti" ) {
                if( spl[0] == "0" ) {
    	        	return 3;
    	        } else {
	    	        return 2;
	    	    }
        	} else if( comname == "light_led" ) {
                if( spl[0] == "0" ) {
    	        	return 4;
    	        } else {
	    	        return 2;
	    	    }
        	} else if( comname == "sound" ) {
                // Only a sound whose first field is "3" takes the extra byte.
                if( spl[0] == "3" ) {
                    return 3;
                } else {
	    	        return 2;
	    	    }
        	} else if( comname == "routine" ) {
	        	return 3;
        	} else if( comname == "start" ) {
	        	return 2;
        	} else if( comname == "end" ) {
	        	return 1;
        	} else if( comname == "timer" ) {
                if( (spl[0]=="0") || (spl[0]=="1") || (spl[0]=="2") ) {
                    return 3;
                } else if(spl[0]=="5") {
                    return 5;
                } else {
                    return 4;
                }
        	} else if( comname == "wait" ) {
                if( spl[0] == "2" || spl[0] == "3" ) {
                    return 3;
                } else if(spl[0]=="4") {
                    return 4;
                } else {
                    return 2;
                }
        	} else if( comname == "if" ) {
                if( spl[0] == "2" || spl[0] == "3" ) {
                    return 4;
                } else if( spl[0] == "4" || spl[0] == "5" ) {
                    return 5;
                } else {
                    return 3;
                }
        	} else if( comname == "loop" ) {
                if( spl[0] == "0" ) {
                    return 3;
                } else {
                    return 2;
                }
        	} else if( comname == "dainyuu" ) {
                return 2;
        	} else if( comname == "output" ) {
                if( spl[0] == "1" || spl[0] == "4" ) {
                    return 3;
                } else {
                    return 2;
                }
            } else {
				// Any unrecognised command name counts as 3 bytes.
				return 3;
			}
    	}

	    // パラメータ欄部品の削除
    	private void Dispose_Parameter() {
			// Only the first match for each name is disposed. A missing name is skipped, so this
			// can run when no parameter controls exist. The fixed counts (8, 7, 4, 4) cap which
			// numbered names are removed.
			int i;
        	// Label
        	for( i=0; i<8; i++ ) {
            	Control[] control = this.Controls.Find( "Para_Label" + i, true );
			    if( control.Length>0 ) {
        	    	control[0].Dispose();
        		}
        	}

        	// カラー表示
        	for( i=0; i<7; i++ ) {
            	Control[] control = this.Controls.Find( "Color_Disp" + i, true );
			    if( control.Length>0 ) {
        	    	control[0].Dispose();
        		}
			}

        	// TextBox
        	for( i=0; i<4; i++ ) {
            	Control[] control = this.Controls.Find( "Para_Edit" + i, true );
			    if( control.Length>0 ) {
        	    	control[0].Dispose();
        		}
        	}

        	// TrackBar
        	for( i=0; i<4; i++ ) {
            	Control[] control = this.Controls.Find( "Para_TrackBar" + i, true );
			    if( control.Length>0 ) {
	           		control[0].Dispose();
				}
        	}

			{
	            // The four named singletons below are removed the same way and are each optional.
	            Control[] control = this.Controls.Find( "Color_Panel", true );
				if( control.Length>0 ) {
	        		control[0].Dispose();
				}
			}
			{
	            Control[] control = this.Controls.Find( "Color_Combo", true );
				if( control.Length>0 ) {
	        		control[0].Dispose();
				}
			}
			{
	            Control[] control = this.Controls.Find( "hour_Combo", true );
				if( control.Length>0 ) {
	        		control[0].Dispose();
				}
			}
			{
	            Control[] control = this.Controls.Find( "minute_Combo", true );
				if( control.Length>0 ) {
	        		control[0].Dispose();
				}
			}
		}

	    // ボタン配置部品廃棄
		private void Dispose_Combo() {
        	// OK_Button and Command_Kind_Combo are looked up independently, so either one may be
        	// absent without affecting the other.
        	Control[] control = this.Controls.Find( "OK_Button", true );
		    if( control.Length>0 ) {
        	    control[0].Dispose();
        	}
			{
	            Control[] control2 = this.Controls.Find( "Command_Kind_Combo", true );
				if( control2.Length>0 ) {
	                control2[0].Dispose();
				}
			}
		}
    }
}
