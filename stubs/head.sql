-- 示例:总部账套 002
Insert Into t_Task Values (1, 1, '下载商品资料', 1, 't_Item', 'FItemID', 'Select FItemID,FNumber,FName,FPrice,FDate,FImage From t_Item');
Insert Into t_Task Values (1, 2, '下载本机构库存', 1, 't_Stock', 'FID', 'Select FID,FSubCode,FQty From t_Stock Where FSubCode=@SubCode');
Insert Into t_Task Values (1, 3, '已停用的任务', 0, 't_Item', 'FItemID', 'Select * From t_Item');
Create Table t_Item (FItemID Integer Primary Key, FNumber Varchar(50), FName Varchar(100), FPrice Decimal(18,2), FDate DateTime, FImage Blob);
Insert Into t_Item Values (1, 'A001', '苹果', 3.5, '2026-12-11 10:20:30.456', X'00FF');
Insert Into t_Item Values (2, 'A002', '梨''子', 2.25, NULL, NULL);
Insert Into t_Item Values (3, 'A003', '香蕉', NULL, NULL, NULL);
Create Table t_Stock (FID Integer Primary Key, FSubCode Varchar(50), FQty Decimal(18,2));
Insert Into t_Stock Values (1, 'B01', 10);
Insert Into t_Stock Values (2, 'B02', 20);
Insert Into t_Stock Values (3, 'B01', 30);
