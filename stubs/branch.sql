-- 示例:分支机构账套 001
Insert Into t_SystemProfile Values ('BranchCode', 'B01');
Insert Into t_SystemProfile Values ('SupplierCode', 'S01');
Insert Into t_SystemProfile Values ('CustomerCode', 'C01');
Insert Into t_Set Values (99, 'LOCALHOST', '001', '本机', 'admin', '', 0);
Insert Into t_Set Values (1, 'LOCALHOST', '002', '总部', 'admin', '', 0);
Insert Into t_Set Values (2, 'http://127.0.0.1:8090/Ixtarix', '002', '总部', 'admin', '', 0);
Create Table t_Item (FItemID Integer Primary Key, FNumber Varchar(50), FName Varchar(100), FPrice Decimal(18,2), FDate DateTime, FImage Blob);
Insert Into t_Item Values (1, 'A001', '旧商品', 1.5, NULL, NULL);
Create Table t_Stock (FID Integer Primary Key, FSubCode Varchar(50), FQty Decimal(18,2));
