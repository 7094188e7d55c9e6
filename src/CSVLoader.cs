/*
 * Parses a comma-separated text resource loaded from Resources under CSV/ into data_table, keyed
 * by each row's integer id. Cells are ignored until one reads exactly read_strat, and the rest of
 * that row become column headers keyed by column number. Every later row maps its cells to those
 * headers in a Hashtable, which is stored only when its id is non-empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//CSVLoader
public class CSVLoader : System.Object
{
	public const string NEWS_DATA_MATER = "news_data";
	
	const string MASTER_DIRCTORY = "CSV/";
	
    //CSVからデータベースへ変換する
    public static void LoadData( string data_path , ref Dictionary<int , Hashtable > data_table )
    {
		//マスターデータのファイル名を検索する
		TextAsset file_master = (TextAsset)Resources.Load( MASTER_DIRCTORY + data_path );
		if( file_master != null ){
      		//マスターデータのファイルを読み込む
      		System.IO.StringReader file_data = new System.IO.StringReader( file_master.text );

        	// Kept across rows, so only the first read_strat row acts as the header and any later
        	// one is read as data.
        	bool ch_hit = false;	//タイトルに入ったか？
        	Dictionary<int , string > index_table = new Dictionary<int, string>();	//インデックステーブル
			
			//マスターを一行ずつ読み込む
			while( file_data.Peek() > -1 ){
                string parse_str = file_data.ReadLine();    //一行取得
                string[] cols = parse_str.Split(',');       //列に分解

                int num = 0;                    //列数保存用
                bool ch_title = false;          //タイトル判定フラグ
                Hashtable table = new Hashtable();          //テーブル構造体
     							
				//文字を列ごとに分離する
				foreach( string hitData in cols ){
					// Columns count from 1 and include the marker column, so a header row
					// x,read_strat,id,name maps column 3 to id and column 4 to name.
					num ++;
					//タイトル行をすでに読み込んでる場合
					if( ch_hit ){
						//タイトル行の場合
						if( ch_title ){
							//文字が入っていればタイトルを登録する
							if( hitData != string.Empty ){
							    index_table.Add( num , hitData);
							}
						//すでに作成したDictionaryを使って、分解した文字列を格納する
						} else {
							//文字列チェック
						    if( index_table.ContainsKey( num ) ){
							  	
								// Turns a literal backslash-n written in the file into a real line
								// break.
								string str = hitData.Replace("\\n", "\n");
								table.Add(
									index_table[num], str
								);
							}
						}
						
						
					//タイトル行の場合(タイトル行パスされていた場合)
					}else if( hitData == "read_strat" ){
						ch_hit = true;	//タイトル行判定
						ch_title = true;
					}
				}

				
				if( table.Count != 0 ){
					if( table["id"].ToString() != string.Empty ){
						int integer = int.Parse( table["id"].ToString() );
						// Dictionary.Add throws on a repeated key, so ids must be unique across
						// the file.
						data_table.Add( integer ,  table );
					}
				}
			}
		}else{
			Debug.Log( string.Empty + MASTER_DIRCTORY + data_path + " is nothing");
		}
	}

}
