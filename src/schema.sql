-- 数据下载读取的表
Create Table t_SystemProfile (FKey Varchar(50) Primary Key, FValue Varchar(255));
Create Table t_Set (FID Integer Primary Key, FSockServer Varchar(255), FHeadAccount Varchar(50), FHeadAccountName Varchar(100), FHeadUser Varchar(50), FHeadPass Varchar(50), FTranType Integer);
Create Table t_Task (FType Integer, FID Integer, FName Varchar(100), FExecStatus Integer, FTableName Varchar(50), FKeyField Varchar(50), FSQL Varchar(4000), Primary Key (FType, FID));
