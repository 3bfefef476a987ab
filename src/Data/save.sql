-- The save database: stage results, numbered int and string values, scores and the collection pieces owned.
CREATE TABLE Tbl_Stage (Game_Mode INTEGER, Stage_Id INTEGER, Stage_Data INTEGER, PRIMARY KEY (Game_Mode, Stage_Id));
CREATE TABLE Tbl_Data_Int (Id INTEGER PRIMARY KEY, Data INTEGER);
CREATE TABLE Tbl_Data_Str (Id INTEGER PRIMARY KEY, Data TEXT);
CREATE TABLE Tbl_Score (Score INTEGER, Name TEXT, CountryCode TEXT, InsertTime TEXT);
CREATE TABLE Tbl_Collection (Type INTEGER, No INTEGER);
